/*
 * bUnit tests that render the users pages against the JSON service and check listing, paging, row
 * selection, confirmed or refused deletion, and addition. Helpers read pseudos both from the
 * service and from the rendered rows, so each change is checked in storage and on screen.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using VeraxShield.Pages.utilisateurs;
using VeraxShield.services.UtilisateursDataService;

namespace VeraxShield.tests
{
    /// <summary>The users pages, with the data service registered as Program.cs registers it.</summary>
    public class ListeUtilisateursTests : BunitContext
    {
        public ListeUtilisateursTests()
        {
            // xUnit builds a new class instance for each test, so each test gets its own singleton
            // loaded fresh from the file, and one test's deletion or addition does not reach
            // another.
            Services.AddSingleton<IUtilisateursDataService, UtilisateursDataServiceJson>();
        }

        private async Task<IEnumerable<string>> PseudosEnregistres() =>
            (await Services.GetRequiredService<IUtilisateursDataService>().getAllUtilisateurs()).Select(u => u.Pseudo);

        /// <summary>
        /// Takes the second cell of each body row, because the first column has an empty caption,
        /// as ListeLesUtilisateurs checks.
        /// </summary>
        private static IEnumerable<string> PseudosAffiches(IRenderedComponent<ListeUtilisateurs> page) =>
            page.FindAll("tbody tr").Select(ligne => ligne.Children[1].TextContent);

        /// <summary>
        /// First is used, so a missing button throws and fails the test instead of clicking
        /// nothing.
        /// </summary>
        private static IElement Bouton(IRenderedComponent<ListeUtilisateurs> page, string texte) =>
            page.FindAll("button").First(bouton => bouton.TextContent == texte);

        [Fact]
        public void ListeLesUtilisateurs()
        {
            var page = Render<ListeUtilisateurs>();

            Assert.Equal("Utilisateurs de Verax", page.Find("h1").TextContent);
            Assert.Equal(["", "Pseudo", "Prenom", "Nom", "Banissement"], page.FindAll("th").Select(th => th.TextContent));
            // 13 users at the default page size of 10 show 10 rows.
            Assert.Equal(10, page.FindAll("tbody tr").Count);
            Assert.Equal(["", "pdurand", "Pierre", "Durand", "True"], page.FindAll("tbody tr")[2].Children.Select(td => td.TextContent));
            Assert.Equal(2, page.FindAll(".pager").Count);
            // The page count is (13 + 10 - 1) / 10 = 2, so the buttons are first, previous, 1, 2,
            // next and last.
            Assert.Equal("«‹12›»", string.Concat(page.Find(".pager").Children.Where(e => e.TagName == "BUTTON").Select(b => b.TextContent)));
            Assert.Equal("13 total items", page.Find(".total").TextContent);
        }

        [Fact]
        public void PagineLesUtilisateurs()
        {
            var page = Render<ListeUtilisateurs>();

            Bouton(page, "›").Click();
            Assert.Equal(["nfontaine", "cmercier", "hblanc"], PseudosAffiches(page));
            Bouton(page, "›").Click();
            // Already on the last page, another click is clamped to page 2, which still shows the
            // 3 remaining rows.
            Assert.Equal(3, PseudosAffiches(page).Count());

            // The second select sets the page size; page 2 at 5 per page shows users 6 to 10.
            page.FindAll(".pager select")[1].Change("5");
            Assert.Equal(["cgirard", "aroux", "efournier", "tbonnet", "jlambert"], PseudosAffiches(page));

            // The first select picks the page: page 3 at 5 per page holds users 11 to 13, the same
            // three as before.
            page.Find(".pager select").Change("3");
            Assert.Equal(["nfontaine", "cmercier", "hblanc"], PseudosAffiches(page));

            Bouton(page, "«").Click();
            // Previous on page 1 is clamped, so the view stays on page 1.
            Bouton(page, "‹").Click();
            Assert.Equal("jdupont", PseudosAffiches(page).First());
        }

        [Fact]
        public void SelectionneUnUtilisateur()
        {
            var page = Render<ListeUtilisateurs>();

            // Row 2 is pdurand, as ListeLesUtilisateurs asserts.
            page.FindAll("tbody tr")[2].Click();
            Bouton(page, "Supprimer").Click();

            // The selection survives opening the confirmation dialog, which names the selected
            // user.
            Assert.Equal("selected", page.FindAll("tbody tr")[2].ClassName);
            Assert.Contains("pdurand", page.Find(".modal").TextContent);
        }

        [Fact]
        public async Task SupprimeLUtilisateurConfirme()
        {
            var page = Render<ListeUtilisateurs>();

            page.FindAll("tbody tr")[2].Click();
            Bouton(page, "Supprimer").Click();
            Bouton(page, "Confirmer").Click();

            Assert.DoesNotContain("pdurand", await PseudosEnregistres());
            Assert.DoesNotContain("pdurand", PseudosAffiches(page));
            Assert.Equal("12 total items", page.Find(".total").TextContent);
            Assert.Empty(page.FindAll(".modal"));
        }

        [Theory]
        [InlineData(true, "Annuler")]
        [InlineData(false, "Confirmer")]
        public async Task NeSupprimeRienSansConfirmationNiSelection(bool selection, string choix)
        {
            var page = Render<ListeUtilisateurs>();

            if (selection)
            {
                page.FindAll("tbody tr")[2].Click();
            }
            Bouton(page, "Supprimer").Click();
            Bouton(page, choix).Click();

            Assert.Equal(13, (await PseudosEnregistres()).Count());
            Assert.Equal("13 total items", page.Find(".total").TextContent);
            Assert.Empty(page.FindAll(".modal"));
        }

        [Fact]
        public async Task AjouteUnUtilisateur()
        {
            var formulaire = Render<AjouterUtilisateur>();

            formulaire.FindAll("input")[0].Change("zlegrand");
            formulaire.FindAll("input")[1].Change("Zoé");
            formulaire.FindAll("input")[2].Change("Legrand");
            // The fourth input takes a bool, which sets the banned flag.
            formulaire.FindAll("input")[3].Change(true);
            formulaire.Find("form").Submit();

            Assert.EndsWith("/utilisateurs/liste", Services.GetRequiredService<NavigationManager>().Uri);
            Assert.Contains("zlegrand", await PseudosEnregistres());
            // A new render reads the same singleton, so the added user is counted: 14.
            var page = Render<ListeUtilisateurs>();
            Assert.Equal("14 total items", page.Find(".total").TextContent);
        }
    }
}
