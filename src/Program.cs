using VeraxShield;
using VeraxShield.services.UtilisateursDataService;

var builder = WebApplication.CreateBuilder(args);
// Serves the framework's script from the build output in any environment, not only Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddSingleton<IUtilisateursDataService, UtilisateursDataServiceJson>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
