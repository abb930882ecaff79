// Stand-in for Blazorise's pager state, which no registry here serves.
namespace Blazorise.States
{
    /// <summary>The state of a grid's pager: setting CurrentPage or CurrentPageSize moves the grid.</summary>
    public class PaginationContext<TItem>
    {
        private readonly Action changement;
        private int currentPage = 1;
        private int currentPageSize = 10;

        public PaginationContext(Action changement) => this.changement = changement;

        public int TotalItems { get; internal set; }

        public IEnumerable<int> PageSizes { get; } = [5, 10, 25, 50, 100];

        internal int LastPage => Math.Max(1, (TotalItems + currentPageSize - 1) / currentPageSize);

        // At most five page numbers, the current one in the middle where there is room.
        public int FirstVisiblePage => Math.Max(1, Math.Min(CurrentPage - 2, LastPage - 4));

        public int LastVisiblePage => Math.Min(LastPage, FirstVisiblePage + 4);

        public int CurrentPage
        {
            get => Math.Clamp(currentPage, 1, LastPage);
            set { currentPage = Math.Clamp(value, 1, LastPage); changement(); }
        }

        public int CurrentPageSize
        {
            get => currentPageSize;
            set { currentPageSize = value; changement(); }
        }
    }
}
