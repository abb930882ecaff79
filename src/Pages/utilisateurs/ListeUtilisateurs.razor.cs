/*
 * Lists users in a paged, responsive Blazorise data grid, with a link to the add-user page and a
 * button that opens a deletion confirmation modal. On initialization the full user list is fetched
 * from the injected data service and bound to the grid. Picking a row stores it as the selected
 * user, and that user is also passed to the modal. When the modal closes with a true result, that
 * user is deleted through the service, the list is reloaded, and the component navigates to its
 * own route. The modal field is filled by a component reference capture during rendering, so
 * opening it depends on the modal having been rendered first.
 */
using Blazorise;
using Blazorise.DataGrid;
using Blazorise.Icons.FontAwesome;
using Blazorise.States;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using VeraxShield.composants;
using VeraxShield.composants.modals;
using VeraxShield.modele.utilisateurs;
using VeraxShield.services.UtilisateursDataService;

namespace VeraxShield.Pages.utilisateurs
{
    [Route("/utilisateurs/liste")]
    public class ListeUtilisateurs : ComponentBase
    {
        //Selection via le datagrid
        private Utilisateur? utilisateurSelectionne;
        [Inject]
        private IUtilisateursDataService utilisateursDataService { get; set; }
        
        /// <summary>
        /// Starts out null until OnInitializedAsync's fetch completes. After a deletion it is
        /// replaced by a freshly fetched list rather than edited in place.
        /// </summary>
        public List<Utilisateur> Utilisateurs { get; set; }
        
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree once the modal component is
        /// created. Until then it is null and afficherModal does nothing.
        /// </summary>
        [Parameter]
        public ModalSuppressionUtilisateur? modal {  get; set; }
        /// <summary>
        /// Clears the selection, then awaits the full user list from the service before calling the
        /// base implementation.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            utilisateurSelectionne = null;
            Utilisateurs =  await this.utilisateursDataService.getAllUtilisateurs();
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Reloads every user from the service, then calls StateHasChanged so the grid receives the
        /// new list reference.
        /// </summary>
        private async Task HandleUtilisateurSupprime()
        {
            Utilisateurs = await this.utilisateursDataService.getAllUtilisateurs();
            StateHasChanged();
        }

        /// <summary>
        /// Passed to the modal as its modalFerme callback. A true value means deletion was
        /// confirmed, and the user currently selected in the grid is handed to
        /// supprimerUtilisateur. A false value leaves everything unchanged.
        /// </summary>
        public async Task fermetureModal(bool val)
        {
            if (val)
            {
                await this.supprimerUtilisateur(utilisateurSelectionne);
            }
        }
        /// <summary>
        /// Deletes through the service first, then refetches so the list reflects the removal. It
        /// then navigates to this page's own route without forcing a full reload and without
        /// replacing the current history entry.
        /// </summary>
        public async Task supprimerUtilisateur(Utilisateur u)
        {
            await this.utilisateursDataService.SupprimerUtilisateur(u);
            Utilisateurs = await utilisateursDataService.getAllUtilisateurs();
            NavigationManager.NavigateTo("/utilisateurs/liste",false,false);
        }
        /// <summary>
        /// Bound to the Supprimer button's Clicked event. The null check covers clicks that happen
        /// before the reference capture has assigned the modal.
        /// </summary>
        public async Task afficherModal()
        {
            if (modal is not null)
            {
                await modal.afficher();
            }
        }

        /// <summary>
        /// Builds the UI in this order: heading, data grid, add link, delete button, then modal.
        /// The integer passed to each builder call is the sequence number Blazor uses to match
        /// frames between renders, so each position keeps its own fixed, unique number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Utilisateurs de Verax</h1>\r\n\r\n");
            builder.OpenComponent<DataGrid<Utilisateur>>(1);
            // The grid is bound to the list reference, so reassigning Utilisateurs and rerendering
            // hands the grid the new list.
            builder.AddAttribute(2, "Data", Utilisateurs);
            builder.AddAttribute(3, "Responsive", true);
            builder.AddAttribute(4, "ShowPager", true);
            builder.AddAttribute(5, "ShowPageSizes", true);
            builder.AddAttribute(6, "PagerPosition", DataGridPagerPosition.TopAndBottom);
            builder.AddAttribute(7, "PagerOptions", new DataGridPagerOptions() { ButtonSize = Size.Small });
            builder.AddAttribute(8, "OnUtilisateurSupprime", "HandleUtilisateurSupprime");
            // SelectedRow and SelectedRowChanged form a two-way binding. The grid reports a new
            // selection through the callback, which stores it and rerenders this component. The
            // component then passes the stored value back as SelectedRow.
            builder.AddAttribute(9, "SelectedRow", utilisateurSelectionne);
            builder.AddAttribute(10, "SelectedRowChanged", EventCallback.Factory.Create<Utilisateur>(this, value => utilisateurSelectionne = value));
            // The command column comes first, followed by Pseudo, which is read-only. Prenom, Nom
            // and IsBan come next and are marked editable. Each Field string names the Utilisateur
            // property whose value fills that column.
            builder.AddAttribute(11, "DataGridColumns", (RenderFragment)(colonnes =>
            {
                colonnes.OpenComponent<DataGridCommandColumn<Utilisateur>>(12);
                colonnes.CloseComponent();
                colonnes.AddMarkupContent(13, "\r\n\r\n         ");
                colonnes.OpenComponent<DataGridColumn<Utilisateur>>(14);
                colonnes.AddAttribute(15, "Field", "Pseudo");
                colonnes.AddAttribute(16, "Caption", "Pseudo");
                colonnes.AddAttribute(17, "Editable", false);
                colonnes.CloseComponent();
                colonnes.AddMarkupContent(18, "\r\n         ");
                colonnes.OpenComponent<DataGridColumn<Utilisateur>>(19);
                colonnes.AddAttribute(20, "Field", "Prenom");
                colonnes.AddAttribute(21, "Caption", "Prenom");
                colonnes.AddAttribute(22, "Editable", true);
                colonnes.CloseComponent();
                colonnes.AddMarkupContent(23, "\r\n         ");
                colonnes.OpenComponent<DataGridColumn<Utilisateur>>(24);
                colonnes.AddAttribute(25, "Field", "Nom");
                colonnes.AddAttribute(26, "Caption", "Nom");
                colonnes.AddAttribute(27, "Editable", true);
                colonnes.CloseComponent();
                colonnes.AddMarkupContent(28, "\r\n         ");
                colonnes.OpenComponent<DataGridColumn<Utilisateur>>(29);
                colonnes.AddAttribute(30, "Field", "IsBan");
                colonnes.AddAttribute(31, "Caption", "Banissement");
                colonnes.AddAttribute(32, "Editable", true);
                colonnes.CloseComponent();
            }));
            // Each numbered page button shows its page number as success-colored text.
            builder.AddAttribute(33, "PageButtonTemplate", (RenderFragment<PageButtonContext>)(context => bouton =>
            {
                bouton.OpenComponent<Span>(34);
                bouton.AddAttribute(35, "TextColor", TextColor.Success);
                bouton.AddAttribute(36, "ChildContent", (RenderFragment)(contenu =>
                {
                    contenu.AddContent(37, context.PageNumber);
                }));
                bouton.CloseComponent();
            }));
            // The next, previous, last and first buttons are replaced by success-colored step and
            // skip icons, in the same pattern for all four.
            builder.AddAttribute(38, "NextPageButtonTemplate", (RenderFragment)(bouton =>
            {
                bouton.OpenComponent<Icon>(39);
                bouton.AddAttribute(40, "Name", IconName.StepForward);
                bouton.AddAttribute(41, "TextColor", TextColor.Success);
                bouton.CloseComponent();
            }));
            builder.AddAttribute(42, "PreviousPageButtonTemplate", (RenderFragment)(bouton =>
            {
                bouton.OpenComponent<Icon>(43);
                bouton.AddAttribute(44, "Name", IconName.StepBackward);
                bouton.AddAttribute(45, "TextColor", TextColor.Success);
                bouton.CloseComponent();
            }));
            builder.AddAttribute(46, "LastPageButtonTemplate", (RenderFragment)(bouton =>
            {
                bouton.OpenComponent<Icon>(47);
                bouton.AddAttribute(48, "Name", IconName.Forward);
                bouton.AddAttribute(49, "TextColor", TextColor.Success);
                bouton.CloseComponent();
            }));
            builder.AddAttribute(50, "FirstPageButtonTemplate", (RenderFragment)(bouton =>
            {
                bouton.OpenComponent<Icon>(51);
                bouton.AddAttribute(52, "Name", IconName.Backward);
                bouton.AddAttribute(53, "TextColor", TextColor.Success);
                bouton.CloseComponent();
            }));
            // The long form shows the count followed by a label, so 42 items render as "42 total
            // items". The short template just below shows only the number.
            builder.AddAttribute(54, "TotalItemsTemplate", (RenderFragment<PaginationContext<Utilisateur>>)(context => total =>
            {
                total.OpenComponent<Badge>(55);
                total.AddAttribute(56, "Color", Color.Success);
                total.AddAttribute(57, "ChildContent", (RenderFragment)(contenu =>
                {
                    contenu.AddContent(58, context.TotalItems);
                    contenu.AddContent(59, " total items");
                }));
                total.CloseComponent();
            }));
            builder.AddAttribute(60, "TotalItemsShortTemplate", (RenderFragment<PaginationContext<Utilisateur>>)(context => total =>
            {
                total.OpenComponent<Badge>(61);
                total.AddAttribute(62, "Color", Color.Success);
                total.AddAttribute(63, "ChildContent", (RenderFragment)(contenu =>
                {
                    contenu.AddContent(64, context.TotalItems);
                }));
                total.CloseComponent();
            }));
            // An empty fragment, so nothing is rendered where the items-per-page label would go.
            builder.AddAttribute(65, "ItemsPerPageTemplate", (RenderFragment)(elements =>
            {
            }));
            // A small dropdown two-way bound to context.CurrentPage. Choosing a value writes it
            // back into the pagination context, which moves the grid to that page.
            builder.AddAttribute(66, "PageSelectorTemplate", (RenderFragment<PaginationContext<Utilisateur>>)(context => selecteur =>
            {
                selecteur.OpenComponent<Select<int>>(67);
                selecteur.AddAttribute(68, "TextColor", TextColor.Success);
                selecteur.AddAttribute(69, "Size", Size.Small);
                selecteur.AddAttribute(70, "SelectedValue", context.CurrentPage);
                selecteur.AddAttribute(71, "SelectedValueChanged", EventCallback.Factory.Create<int>(this, value => context.CurrentPage = value));
                selecteur.AddAttribute(72, "SelectedValueExpression", (Expression<Func<int>>)(() => context.CurrentPage));
                selecteur.AddAttribute(73, "ChildContent", (RenderFragment)(options =>
                {
                    // Offers only the pages in the visible window, so FirstVisiblePage 3 and
                    // LastVisiblePage 7 yield options 3, 4, 5, 6 and 7. Copying i into pageNumber
                    // gives each option's fragment its own value, because a for loop shares one
                    // variable across iterations and the fragments run after the loop has
                    // finished.
                    for (int i = context.FirstVisiblePage; i <= context.LastVisiblePage; i++)
                    {
                        int pageNumber = i;
                        options.OpenComponent<SelectItem<int>>(74);
                        options.AddAttribute(75, "Value", pageNumber);
                        options.AddAttribute(76, "ChildContent", (RenderFragment)(contenu =>
                        {
                            contenu.AddContent(77, pageNumber);
                        }));
                        options.CloseComponent();
                    }
                }));
                selecteur.CloseComponent();
            }));
            // Follows the same pattern for page sizes: it is bound to CurrentPageSize and lists
            // every entry in context.PageSizes. No copy is needed here because foreach gives each
            // iteration its own taille.
            builder.AddAttribute(78, "PageSizesTemplate", (RenderFragment<PaginationContext<Utilisateur>>)(context => selecteur =>
            {
                selecteur.OpenComponent<Select<int>>(79);
                selecteur.AddAttribute(80, "TextColor", TextColor.Success);
                selecteur.AddAttribute(81, "Size", Size.Small);
                selecteur.AddAttribute(82, "SelectedValue", context.CurrentPageSize);
                selecteur.AddAttribute(83, "SelectedValueChanged", EventCallback.Factory.Create<int>(this, value => context.CurrentPageSize = value));
                selecteur.AddAttribute(84, "SelectedValueExpression", (Expression<Func<int>>)(() => context.CurrentPageSize));
                selecteur.AddAttribute(85, "ChildContent", (RenderFragment)(options =>
                {
                    foreach (int taille in context.PageSizes)
                    {
                        options.OpenComponent<SelectItem<int>>(86);
                        options.AddAttribute(87, "Value", taille);
                        options.AddAttribute(88, "ChildContent", (RenderFragment)(contenu =>
                        {
                            contenu.AddContent(89, taille);
                        }));
                        options.CloseComponent();
                    }
                }));
                selecteur.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(90, "\r\n\r\n");
            builder.OpenElement(91, "div");
            // Links to the add-user page. NavLinkMatch.All applies the active class only when the
            // whole URL matches.
            builder.OpenComponent<NavLink>(92);
            builder.AddAttribute(93, "class", "btn btn-primary");
            builder.AddAttribute(94, "href", "/utilisateurs/ajouter");
            builder.AddAttribute(95, "Match", NavLinkMatch.All);
            builder.AddAttribute(96, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.AddMarkupContent(97, "<i class=\"fa fa-plus\"></i> Ajouter\r\n    ");
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(98, "\r\n\r\n");
            builder.OpenElement(99, "div");
            builder.OpenComponent<Button>(100);
            builder.AddAttribute(101, "Color", Color.Primary);
            builder.AddAttribute(102, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, afficherModal));
            builder.AddAttribute(103, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.AddContent(104, "Supprimer");
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(105, "\r\n\r\n");
            builder.OpenElement(106, "div");
            // The modal receives the current selection on each render and reports its result
            // through fermetureModal.
            builder.OpenComponent<ModalSuppressionUtilisateur>(107);
            builder.AddAttribute(108, "utilisateur", utilisateurSelectionne);
            builder.AddAttribute(109, "modalFerme", EventCallback.Factory.Create<bool>(this, fermetureModal));
            // Keeps the modal instance so that afficherModal can call afficher on it.
            builder.AddComponentReferenceCapture(110, value => modal = (ModalSuppressionUtilisateur)value);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
