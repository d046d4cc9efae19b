/*
 * Builds the app's root layout: the MudBlazor theme, dialog and snackbar providers, then call and
 * contact components shown only to users who pass the "ALL" policy, then the routed page inside a
 * MudLayout grid. The layout re-renders whenever DialPadService raises OnChange, and it hides the
 * dial pad on every navigation. Both subscriptions are made in OnInitialized and removed in
 * Dispose. LogRocketService is started once for each layout instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.ActiveCall;
using BrideMex.SharedUI.Components.Contact;
using BrideMex.SharedUI.Components.IncomingCall;
using BrideMex.SharedUI.Components.Sip;
using BrideMex.SharedUI.Shared.Services;

namespace BrideMex.SharedUI.Shared;

public class MainLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// The palette maps MudBlazor colour roles to BrideMex colours; setting TextTransform to "none"
    /// keeps button labels in their written case instead of MudBlazor's default uppercase.
    /// </summary>
    private readonly MudTheme _brideMexTheme = new MudTheme()
    {
        PaletteLight = new PaletteLight()
        {
            Primary = BrideMexColors.Purple.Default,
            Success = BrideMexColors.Green.Default,
            Warning = BrideMexColors.Yellow.Default,
            Error = BrideMexColors.Red.Default,
            Secondary = BrideMexColors.Grey.Lighten6,
            Tertiary = BrideMexColors.Grey.Lighten1,
            AppbarBackground = BrideMexColors.Grey.Lighten0
        },
        Typography = new Typography()
        {
            Button = new Button()
            {
                TextTransform = "none"
            }
        }
    };

    [Inject]
    private DialPadService DialPadService { get; set; } = null!;

    [Inject] 
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject] 
    private ILogRocketService LogRocketService { get; set; } = null!;
    
    /// <summary>
    /// Removing both handlers stops NavigationManager and DialPadService from calling into this
    /// layout after it is disposed.
    /// </summary>
    public void Dispose()
    {
        NavigationManager.LocationChanged -= HandleLocationChanged;
        DialPadService.OnChange -= StateHasChanged;
    }

    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += HandleLocationChanged;
        DialPadService.OnChange += StateHasChanged;
        LogRocketService.Initiate();
    }

    /// <summary>
    /// Any navigation hides the dial pad; because the DisplayDialPad setter only notifies on a real
    /// change, navigating while the pad is already hidden causes no re-render.
    /// </summary>
    void HandleLocationChanged(object? sender, EventArgs e)
    {
        DialPadService.DisplayDialPad = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddAttribute(1, "Theme", _brideMexTheme);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n");

        builder.OpenComponent<MudDialogProvider>(3);
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n");

        builder.OpenComponent<MudSnackbarProvider>(5);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\n\n");

        builder.OpenComponent<AuthorizeView>(7);
        builder.AddAttribute(8, "Policy", "ALL");
        // The authentication state argument is ignored, so RenderAuthorizedContent renders
        // whenever authorization passes; it uses sequence numbers 10 to 18, which is why the next
        // number is 19.
        builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderAuthorizedContent));
        builder.CloseComponent();
        builder.AddMarkupContent(19, "\n\n");

        builder.OpenComponent<MudLayout>(20);
        builder.AddAttribute(21, "Class", "main bg-light");
        builder.AddAttribute(22, "ChildContent", (RenderFragment)RenderLayoutContent);
        builder.CloseComponent();
    }

    private void RenderAuthorizedContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SoundInteractionAlert>(10);
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n        ");

        builder.OpenComponent<RegisterSip>(12);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n        ");

        builder.OpenComponent<IncomingCallContainer>(14);
        builder.CloseComponent();
        builder.AddMarkupContent(15, "\n        ");

        builder.OpenComponent<EndCallHandler>(16);
        builder.CloseComponent();
        builder.AddMarkupContent(17, "\n        ");

        builder.OpenComponent<GetContacts>(18);
        builder.CloseComponent();
    }

    private void RenderLayoutContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(23);
        builder.AddAttribute(24, "Spacing", 0);
        builder.AddAttribute(25, "Justify", Justify.Center);
        builder.AddAttribute(26, "Class", "rounded main__content");
        // Body is the routed page content that LayoutComponentBase supplies; wrapping it in
        // MudGrid gives every page the same centred grid with zero spacing.
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(content => content.AddContent(28, Body)));
        builder.CloseComponent();
    }
}
