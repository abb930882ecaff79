// Stand-in for Blazorise's DataGrid columns, which no registry here serves.
using Microsoft.AspNetCore.Components;

namespace Blazorise.DataGrid
{
    /// <summary>Draws nothing itself: it joins the grid around it, which shows the property named by Field.</summary>
    public class DataGridColumn<TItem> : ComponentBase
    {
        [CascadingParameter] public DataGrid<TItem> Grille { get; set; }
        [Parameter] public string Field { get; set; }
        [Parameter] public string Caption { get; set; }
        [Parameter] public bool Editable { get; set; }

        protected override void OnInitialized() => Grille.AjouterColonne(this);

        internal object Valeur(TItem item) => Field is null ? null : typeof(TItem).GetProperty(Field)?.GetValue(item);
    }

    /// <summary>An empty column: the grid is never made editable, so it has no command to offer.</summary>
    public class DataGridCommandColumn<TItem> : DataGridColumn<TItem>
    {
    }
}
