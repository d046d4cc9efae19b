using BrideMex.Account.Application.Common.Options;
using BrideMex.SharedUI;
using BrideMex.Web;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

// Starts the WebAssembly app: mounts App at the #app element and HeadOutlet after head, binds
// settings, registers services, then builds and runs the host.
var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var configuration = builder.Configuration.Get<BrideMexConfiguration>()!;
// Get returns null when the ApplicationOptions section is missing, so a default instance is
// registered instead.
builder.Services.AddSingleton(builder.Configuration.GetSection("ApplicationOptions").Get<ApplicationOptions>() ?? new ApplicationOptions());
builder.Services.AddBrideMexServices(configuration);

await builder.Build().RunAsync();
