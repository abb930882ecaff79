// Stand-in for Blazorise's DataGrid options, which no registry here serves.
namespace Blazorise.DataGrid
{
    public enum DataGridPagerPosition { Top, Bottom, TopAndBottom }

    public class DataGridPagerOptions
    {
        public Size? ButtonSize { get; set; }
    }

    public class PageButtonContext
    {
        public int PageNumber { get; set; }
    }
}
