/*
 * Checks that every routed page's injected services can be resolved from the app's own
 * registrations, and provides those registrations to the other UI test files. The test collects
 * each routed component and its base types up to ComponentBase. It then tries to resolve each
 * [Inject] property inside a scope. AddProgramServices repeats the app's startup over the app's
 * appsettings.json. GetTypeHierarchy supplies the types whose declared properties are inspected.
 */
using System.Reflection;
using Bunit;
using BrideMex.Account.Application.Common.Options;
using BrideMex.SharedUI;
using BrideMex.Tests.WebInfrastructure;
using BrideMex.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace BrideMex.Tests.SharedUI;

public class ProgramServicesTests
{
    [Fact]
    public async Task EveryPagesInjectedServices_ResolveFromTheProgramsServices()
    {
        // What the WebAssembly host itself provides, then what Program.cs adds.
        var services = new ServiceCollection()
            .AddSingleton<IJSRuntime>(new BunitJSInterop { Mode = JSRuntimeMode.Loose }.JSRuntime)
            .AddSingleton<NavigationManager, TestNavigation>()
            .AddProgramServices();
        // ValidateScopes makes resolution throw when a singleton depends on a scoped service.
        // Resolving inside a scope lets scoped services resolve normally.
        await using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
        await using var scope = provider.CreateAsyncScope();

        // Pages are the types in the assembly of ServiceCollectionExtensions that carry
        // RouteAttribute.
        var pages = typeof(ServiceCollectionExtensions).Assembly.GetTypes().Where(t => t.IsDefined(typeof(RouteAttribute))).ToList();
        var unresolved = (from page in pages
                          from type in page.GetTypeHierarchy()
                          from property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          where property.IsDefined(typeof(InjectAttribute)) && scope.ServiceProvider.GetService(property.PropertyType) is null
                          select $"{page.Name}.{property.Name}").ToList();

        // Without this, an empty page list would let the check below pass without testing
        // anything.
        Assert.NotEmpty(pages);
        Assert.Empty(unresolved);
    }
}

internal static class ProgramServices
{
    /// <summary>Program.cs's registrations over the app's own wwwroot/appsettings.json.</summary>
    public static IServiceCollection AddProgramServices(this IServiceCollection services)
    {
        // appsettings.json is read from the test output directory, so it must be copied there for
        // this to work.
        var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
        services.AddSingleton<IConfiguration>(configuration); // as the WebAssembly host registers its configuration
        // A missing ApplicationOptions section gives default options, which keeps the registration
        // from being null.
        services.AddSingleton(configuration.GetSection("ApplicationOptions").Get<ApplicationOptions>() ?? new ApplicationOptions());
        // The whole configuration is bound to BrideMexConfiguration; the null-forgiving operator
        // assumes the file binds to it.
        return services.AddBrideMexServices(configuration.Get<BrideMexConfiguration>()!);
    }

    public static IEnumerable<Type> GetTypeHierarchy(this Type? type)
    {
        // The walk yields the type itself and each base type, and stops before ComponentBase or at
        // the end of the chain.
        for (; type is not null && type != typeof(ComponentBase); type = type.BaseType) yield return type;
    }
}
