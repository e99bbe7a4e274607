/*
 * Hosts the Razor components with interactive server rendering, registers SteamGridDbClient and
 * AppDb as shared singletons, re-executes error status codes at /not-found, and runs.
 */
using SeltaZo;
using SeltaZo.Data;
using SeltaZo.Services;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();
builder.Services.AddSingleton<SteamGridDbClient>();
builder.Services.AddSingleton<AppDb>();

var app = builder.Build();

app.UseStatusCodePagesWithReExecute("/not-found", createScopeForStatusCodePages: true);
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode();

app.Run();
