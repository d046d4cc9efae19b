/*
 * Registers the shared UI's whole dependency graph in one extension method driven by an
 * IBrideMexConfiguration. Platform-neutral services, SDK clients and UI helpers are added first.
 * configuration.UseFakeBackend then selects either fake service implementations with a plain HTTP
 * client, or the real services with named HTTP clients that carry application headers. In the real
 * branch, PlatformType selects the push-notification service. Environment selects the LogRocket
 * implementation and the Sentry DSN, and log output goes through a Serilog provider that writes to
 * both.
 */
using System.Diagnostics.CodeAnalysis;

using Blazor.Analytics;

using Blazored.LocalStorage;

using Fluxor;
using Fluxor.Blazor.Web.ReduxDevTools;

using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;

using MudBlazor.Services;

using RESTCountries.NET.Services;

using Serilog;
using Serilog.Extensions.Logging;
using Serilog.Formatting.Display;

using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Enums;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Packages.SipSharp;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Business;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Web;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Shared.Infrastructure.Services;
using BrideMex.Shared.Infrastructure.Services.Business;
using BrideMex.Shared.Infrastructure.Services.Configuration;
using BrideMex.Shared.Infrastructure.Services.DateTimeService;
using BrideMex.Shared.Infrastructure.Services.Hub;
using BrideMex.SharedUI.Extensions;
using BrideMex.SharedUI.Shared.Services;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.FakeInfrastructure.FakeServices;
using BrideMex.Web.Infrastructure.Services;
using BrideMex.Web.Infrastructure.Stores.Profile;

using Sentry;
using Sentry.Serilog;
using PlatformType = BrideMex.Account.Domain.Enums.PlatformType;

namespace BrideMex.SharedUI;

/// <summary>
/// The class only issues registrations and has no logic of its own to test.
/// </summary>
[ExcludeFromCodeCoverage]
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds every registration to the collection and returns the same collection so calls can be
    /// chained. Its result depends on the three configuration switches UseFakeBackend, PlatformType
    /// and Environment, which are read here at registration time. Changing them after this call has
    /// no effect on which implementations were registered.
    /// </summary>
    public static IServiceCollection AddBrideMexServices(this IServiceCollection services, IBrideMexConfiguration configuration)
    {
        // The type argument is inferred from the parameter, so the instance is registered as
        // IBrideMexConfiguration. Consumers must inject that interface rather than a concrete
        // configuration class.
        services.AddSingleton(configuration);

        services.AddMudServices();
        services.AddBlazoredLocalStorage();
        services.AddCascadingAuthenticationState();
        services.AddCustomAuthorization();

        // In SharedUI services which are not dependent on the platform must go here first
        services.AddScoped<AuthenticationStateProvider, AuthStateProvider>();
        // Forwards the interface to the AuthenticationStateProvider registration, so both resolve
        // to the same scoped AuthStateProvider instance. The cast throws InvalidCastException at
        // resolution if that provider stops implementing IAuthenticationStateManager.
        services.AddScoped<IAuthenticationStateManager>(provider => (IAuthenticationStateManager)provider.GetRequiredService<AuthenticationStateProvider>());
        services.AddSingleton<HttpClientService>();
        // Transient because the HTTP client factory resolves this handler whenever it builds the
        // handler chain for the default client configured in the real-backend branch below.
        services.AddTransient<TokenExpirationInterceptor>();

        // Updated ClientSdk V1
        services.AddScoped<IAuthClient, AuthClient>();
        // Every SDK client is scoped, so one instance is shared by everything resolved within the
        // same scope.
        services.AddScoped<ICallClient, CallClient>();
        services.AddScoped<ICallbackClient, CallbackClient>();
        services.AddScoped<ILinkedPhoneNumbersClient, LinkedPhoneNumbersClient>();
        services.AddScoped<IErrorMessagesClient, ErrorMessagesClient>();
        services.AddScoped<IPaymentMethodsClient, PaymentMethodsClient>();
        services.AddScoped<IPaymentProcessClient, PaymentProcessClient>();
        services.AddScoped<IUserInfoClient, UserInfoClient>();
        services.AddScoped<IProfileClient, ProfileClient>();
        services.AddScoped<IVouchersClient, VouchersClient>();
        services.AddScoped<IPlatformRatesClient, PlatformRatesClient>();
        services.AddScoped<IInvitationCodesClient, InvitationCodesClient>();
        services.AddScoped<ICommissionsClient, CommissionsClient>();
        // end Updated

        services.AddScoped<IBaseInfoServices, BaseInfoServices>();
        services.AddScoped<IDateTimeService, DateTimeService>();
        services.AddScoped<IPlatformStorageService, PlatformStorageService>();

        services.AddScoped<IUserCloudSimCardsClient, UserCloudSimCardsClient>();
        services.AddScoped<ICloudSimCardOrdersClient, CloudSimCardOrdersClient>();
        services.AddScoped<IDidNumbersOrdersClient, DidNumbersOrdersClient>();
        services.AddScoped<IUserDidNumbersClient, UserDidNumbersClient>();

        services.AddScoped<IAccountsClient, AccountsClient>();
        services.AddScoped<ICurrenciesClient, CurrenciesClient>();
        services.AddScoped<IBusinessSubscriptionsClient, BusinessSubscriptionsClient>();
        services.AddScoped<IInvoicesClient, InvoicesClient>();
        services.AddScoped<IOrdersClient, OrdersClient>();

        services.AddScoped<PermissionsUtil>();
        services.AddScoped<DeviceUtil>();

        // The SIP service and the web SIP wrapper share the same scoped lifetime.
        services.AddScoped<ISipSharp, SipSharp>();
        services.AddScoped<IWebSipService, WebSipService>();

        // Transient, so each consumer gets its own ToastUtil instance.
        services.AddTransient<ToastUtil>();

        // For logging requests
        services.AddScoped<IErrorMessageService, ErrorMessageService>(p =>
            new ErrorMessageService(p.GetRequiredService<IErrorMessagesClient>(), p.GetRequiredService<IPlatformStorageService>(), p.GetRequiredService<ILogger<ErrorMessageService>>(), ClientType.Web));


        //Registration of customer/service provider
        services.AddScoped<IBusinessesClient, BusinessesClient>();
        services.AddScoped<IBusinessUsersClient, BusinessUsersClient>();
        services.AddScoped<IBusinessInvitationsClient, BusinessInvitationsClient>();
        services.AddScoped<IBusinessOrdersClient, BusinessOrdersClient>();
        services.AddScoped<IBusinessSubscriptionsClient, BusinessSubscriptionsClient>();
        services.AddScoped<IInvoicesClient, InvoicesClient>();
        services.AddScoped<IOrdersClient, OrdersClient>();

        // SharedUI services should go here!
        services.AddSingleton<DialPadService>();
        services.AddScoped<ITokenStore, LocalStoreTokenStore>();
        services.AddScoped<IAuthenticationService, AuthenticationService>();
        services.AddScoped<IErrorMapperService, ErrorMapperService>();
        services.AddScoped<IndexedDbService>();

        // The analytics settings come straight from configuration, unlike the switches below,
        // which choose between implementations.
        services.AddGoogleAnalytics(configuration.GoogleAnalytics);
        services.AddFluxor(options =>
        {
            // Fluxor discovers features, reducers and effects only in the assembly that contains
            // ProfileReducers. State types kept in other assemblies are not picked up.
            options.ScanAssemblies(typeof(ProfileReducers).Assembly);
            // With a singleton store, the state is held once in the root container rather than
            // once per scope.
            options.WithLifetime(StoreLifetime.Singleton);
            options.UseReduxDevTools(rdt =>
            {
                rdt.Name = "BrideMex";
            });
        });

        // Both branches register the same service interfaces. This lets pages and components
        // resolve their dependencies in either mode without knowing which one is active.
        if (configuration.UseFakeBackend)
        {
            // The QR-code and contacts hub services are transient in both branches, so every
            // injection point receives a separate instance. The other hub services are scoped.
            services.AddTransient<IQrCodeHubService, FakeQrCodeHubService>();
            services.AddTransient<IContactsHubService, FakeContactsHubService>();
            services.AddScoped<IUserNotificationsHubService, FakeUserNotificationsHubService>();
            services.AddScoped<ICallbackHubService, FakeCallbackHubService>();
            services.AddScoped<IVoucherService, FakeVoucherService>();
            services.AddScoped<IPaymentMethodsService, FakePaymentMethodsService>();
            services.AddScoped<IProfileService, FakeProfileService>();
            services.AddScoped<IPaymentProcessService, FakePaymentProcessService>();
            services.AddScoped<ICallService, FakeCallService>();
            services.AddScoped<ICallbackService, FakeCallbackService>();
            services.AddScoped<ILinkedPhoneNumbersService, FakeLinkedPhoneNumberService>();
            services.AddScoped<ISharedAuthService, FakeSharedAuthService>();
            services.AddScoped<IWebAuthService, FakeWebAuthService>();
            services.AddScoped<IPlatformRatesService, FakePlatformRatesService>();
            services.AddScoped<IWebUserInfoService, FakeWebUserInfoService>();
            services.AddScoped<IUserInfoService, FakeUserInfoService>();
            services.AddScoped<IUserCloudSimCardsService, FakeUserCloudSimCardsService>();
            services.AddScoped<ICloudSimCardOrdersService, FakeCloudSimCardOrdersService>();
            services.AddScoped<IDidNumberOrdersService, FakeDidNumberOrdersService>();
            services.AddScoped<IUserDidNumbersService, FakeUserDidNumbersService>();
            services.AddScoped<IAccountsService, FakeAccountsService>();
            services.AddScoped<IInvitationCodesService, FakeInvitationCodesService>();
            services.AddScoped<ICommissionService, FakeCommissionService>();
            services.AddScoped<ICurrenciesService, FakeCurrenciesService>();

            //Registration of customer/service provider
            services.AddScoped<IBusinessService, FakeBusinessService>();
            services.AddScoped<IBusinessUserService, FakeBusinessUserService>();
            services.AddScoped<IBusinessOrdersService, FakeBusinessOrdersService>();
            services.AddScoped<IBusinessSubscriptionsService, FakeBusinessSubscriptionsService>();
            services.AddScoped<IInvoicesService, FakeInvoicesService>();
            services.AddScoped<IOrdersService, FakeOrdersService>();
            services.AddScoped<IPushNotificationService, FakePushNotificationService>();
            // The real ContactService is used here as well, because the fake branch has no fake
            // counterpart for it.
            services.AddScoped<IContactService, ContactService>();

            services.AddScoped<ICallSettingsService, FakeCallSettingsService>();

            services.AddScoped<ITokenStore, LocalStoreTokenStore>();
            // Configured without application headers or the token interceptor, so requests from
            // fakes that use this client go straight to BaseAddress.
            services.AddHttpClient(string.Empty, client => client.BaseAddress = configuration.BaseAddress);
            // No fake connects a hub; the factory is here so both branches register the same interfaces.
            services.AddScoped<IHubConnectionFactory, HubConnectionFactory>();
        }
        else
        {
            services.AddTransient<IQrCodeHubService, QrCodeHubService>();
            services.AddTransient<IContactsHubService, ContactHubService>();
            services.AddScoped<IUserNotificationsHubService, UserNotificationsHubService>();
            services.AddScoped<ICallbackHubService, CallbackHubService>();
            services.AddScoped<IVoucherService, VoucherService>();
            services.AddScoped<IPaymentMethodsService, PaymentMethodsService>();
            services.AddScoped<IProfileService, ProfileService>();
            services.AddScoped<IPaymentProcessService, PaymentProcessService>();
            services.AddScoped<ICallService, CallService>();
            services.AddScoped<ICallbackService, CallbackService>();
            services.AddScoped<ILinkedPhoneNumbersService, LinkedPhoneNumberService>();
            services.AddScoped<ISharedAuthService, SharedAuthService>();
            services.AddScoped<IWebAuthService, WebAuthService>();
            services.AddScoped<IPlatformRatesService, PlatformRatesService>();
            services.AddScoped<IWebUserInfoService, WebUserInfoService>();
            services.AddScoped<IUserInfoService, UserInfoService>();
            services.AddScoped<IUserCloudSimCardsService, UserCloudSimCardsService>();
            services.AddScoped<ICloudSimCardOrdersService, CloudSimCardOrdersService>();
            services.AddScoped<IDidNumberOrdersService, DidNumberOrdersService>();
            services.AddScoped<IUserDidNumbersService, UserDidNumbersService>();
            services.AddScoped<IAccountsService, AccountsService>();
            services.AddScoped<IInvitationCodesService, InvitationCodesService>();
            services.AddScoped<ICommissionService, CommissionService>();
            services.AddScoped<ICurrenciesService, CurrenciesService>();

            //Registration of customer/service provider
            services.AddScoped<IBusinessService, BusinessService>();
            services.AddScoped<IBusinessUserService, BusinessUserService>();
            services.AddScoped<IBusinessOrdersService, BusinessOrdersService>();
            services.AddScoped<IBusinessSubscriptionsService, BusinessSubscriptionsService>();
            services.AddScoped<IInvoicesService, InvoicesService>();
            services.AddScoped<IOrdersService, OrdersService>();

            services.AddScoped<IContactService, ContactService>();

            services.AddScoped<ICallSettingsService, CallSettingsService>();

            // This named client gets the application headers but no TokenExpirationInterceptor, so
            // requests sent through it bypass that handler.
            services.AddHttpClient("RefreshToken", (provider, client) =>
            {
                client.BaseAddress = configuration.BaseAddress;

                // ApplicationOptions is not registered in this method. It must already be in the
                // container when a client is first created, otherwise GetRequiredService throws
                // InvalidOperationException.
                client.AddApplicationHeaders(provider.GetRequiredService<ApplicationOptions>().Application, "n/a", configuration.PlatformType);
            });

            // Same base address and headers as the RefreshToken client, plus
            // TokenExpirationInterceptor in its handler chain.
            services.AddHttpClient(string.Empty, (provider, client) =>
            {
                client.BaseAddress = configuration.BaseAddress;

                client.AddApplicationHeaders(provider.GetRequiredService<ApplicationOptions>().Application, "n/a", configuration.PlatformType);
            }).AddHttpMessageHandler<TokenExpirationInterceptor>();

            services.AddScoped<IHubConnectionFactory, HubConnectionFactory>();

            // Only Web and Desktop are matched here. Each maps to its own push-notification
            // implementation.
            if (configuration.PlatformType == PlatformType.Web)
            {
                services.AddScoped<IPushNotificationService, WebPushNotificationService>();
            }
            else if (configuration.PlatformType == PlatformType.Desktop)
            {
                services.AddScoped<IPushNotificationService, DesktopPushNotificationService>();
            }
        }

        // KeepAlive Message Payload
        services.AddSingleton(new NativeDeviceDto());

        services.AddSingleton<IUserAgentInformationService, UserAgentInformationService>();

        // Admin Chat
        services.AddScoped<IAdminChatService, AdminChatService>();

        // The real LogRocket service is used only in the Live environment. Every other environment
        // gets the fake, and the log sink below receives whichever one was chosen.
        if (configuration.Environment is EnvironmentType.Live)
        {
            services.AddSingleton<ILogRocketService, LogRocketService>();
        }
        else
        {
            services.AddSingleton<ILogRocketService, FakeLogRocketService>();
        }

        // A singleton, so the Sentry event-processor provider below always hands back this same
        // instance.
        services.AddSingleton<CustomSentryEventProcessor>();

        // Adds Serilog to the logging pipeline. The ILoggerProvider registered next supplies the
        // configured sinks.
        services.AddLogging(logging => logging.AddSerilog());
        // The factory runs on first resolution of ILoggerProvider and builds a logger with two
        // sinks. The LogRocket sink wraps whichever ILogRocketService was registered above.
        services.AddSingleton<ILoggerProvider>(provider =>
        {
            return new SerilogLoggerProvider(new LoggerConfiguration()
            .WriteTo.Sink(new LogRocketSink(provider.GetRequiredService<ILogRocketService>()))
            .WriteTo.Sentry(o =>
            {
                o.Debug = false;
                // For example, a Warning-level entry is kept only as a breadcrumb. A later
                // Error-level entry is sent as an event that carries the earlier breadcrumbs;
                // Information and below reach neither.
                o.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Warning;
                o.MinimumEventLevel = Serilog.Events.LogEventLevel.Error;
                // Only non-Local environments use the configured SentryDsn.
                o.Dsn = configuration.Environment == EnvironmentType.Local ? string.Empty : configuration.SentryDsn;
                o.AttachStacktrace = true;
                // Personally identifiable data is included with every event this sink sends.
                o.SendDefaultPii = true;
                o.DiagnosticLevel = SentryLevel.Warning;
                // The environment tag is the enum member's name, for example "Live".
                o.Environment = configuration.Environment.ToString();
                // Formats each event's text as the rendered message only, without level, timestamp
                // or exception text.
                o.TextFormatter = new Serilog.Formatting.Display.MessageTemplateTextFormatter("{Message}");
                // The processor comes from the root provider, so every event passes through the
                // singleton registered above.
                o.AddEventProcessorProvider(() => new List<Sentry.Extensibility.ISentryEventProcessor>
                {
                    provider.GetRequiredService<CustomSentryEventProcessor>()
                });
            })
            .CreateLogger());
        });

        // Returning the same collection lets further registrations be chained onto this call.
        return services;
    }
}
