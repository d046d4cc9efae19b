/*
 * Renders a sign-up page with three ways to start: continue with Google, continue with Apple, or
 * enter an email address and request a one-time code. The two provider buttons send the browser to
 * an external sign-in address built from configuration and the session id, which is read from the
 * token store during initialization. The email path validates input on each change, enables the
 * Next button only after a valid address, and hands the address to a delegate supplied by the
 * parent. A failed request shows the server's error in an alert; an exception swaps the form for a
 * retry view, and retrying reruns initialization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Services.Configuration;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.SignUp;

public class RegisterEmailAddress : ComponentBase
{
    #region Properties/Members

    /// <summary>
    /// Supplied by the parent. Only the result's Success and Error are read here. It must be set
    /// before the user submits: the call uses the null-forgiving operator, so a null delegate
    /// throws, and the catch turns that into the unknown-error view.
    /// </summary>
    [Parameter] public Func<string, Task<ApiResponseBase<Account.Application.Dto.Authentication.OtpResultDto>>>? OnRequestEmailOtp { get; set; }

    [Inject] private ILogger<RegisterEmailAddress> Logger { get; set; } = null!;
    [Inject] private IConfiguration Configuration { get; set; } = null!;
    [Inject] private NavigationManager NavManager { get; set; } = null!;
    [Inject] private IBaseInfoServices BaseInfo { get; set; } = null!;
    [Inject] IBrideMexConfiguration BrideMexConfiguration { get; set; } = null!;
    /// <summary>
    /// Supplies the session id that is appended to both external login addresses.
    /// </summary>
    [Inject] ITokenStore TokenStore { get; set; } = null!;



    /// <summary>
    /// Passed to LoadingWrapper as IsLoaded. It is false only while a submit is waiting for the
    /// delegate's reply.
    /// </summary>
    private bool IsContentLoaded { get; set; } = false;
    /// <summary>
    /// When true, the render tree returns early with the retry alert in place of the whole form.
    /// Only OnInitializedAsync sets it back to false.
    /// </summary>
    private bool UnknownError { get; set; } = false;
    /// <summary>
    /// Holds the outcome of the latest validation run and is passed inverted as the Next button's
    /// Disabled flag.
    /// </summary>
    private bool Success { get; set; } = false;
    private string BaseUrl { get; set; } = string.Empty;
    /// <summary>
    /// The alert is shown only while Code is non-zero. A failed submit replaces this with the
    /// server's error, and each validation pass replaces it with a fresh instance.
    /// </summary>
    private Error Error { get; set; } = new();
    private MudForm SignUpForm { get; set; } = new();
    private string[] Errors { get; set; } = [];
    /// <summary>
    /// Set only inside SubmitEmailAddress, from the server's dueDate value, before it is formatted
    /// into the error message.
    /// </summary>
    private DateTimeOffset _dueDate;
    private string Email { get; set; } = string.Empty;
    /// <summary>
    /// Stays null until OnInitializedAsync has awaited the token store. Interpolating null yields
    /// an empty string, so a login address built before then has an empty sessionId.
    /// </summary>
    private string _sessionId;

    /// <summary>
    /// Raw SVG markup, wrapped in MarkupString when rendered so the browser draws it instead of
    /// showing it as escaped text.
    /// </summary>
    private const string GoogleIcon = "<svg xmlns=\"http: //www.w3.org/2000/svg\" width=\"25\" height=\"25\" viewBox=\"0 0 25 25\" fill=\"none\">\n        <path d =\"M22.2509 12.7284C22.2509 11.9974 22.185 11.298 22.0625 10.6255H12.5859V14.4786L18.0437 14.4798C17.8223 15.7618 17.1099 16.8547 16.0184 17.5833V20.0831H19.2671C21.1641 18.3422 22.2509 15.7688 22.2509 12.7284Z\" fill=\"#4285F4\"/>\n        <path d =\"M16.0185 17.5832C15.1142 18.188 13.9496 18.5418 12.5873 18.5418C9.95553 18.5418 7.72298 16.7833 6.92345 14.4131H3.57227V16.9912C5.23255 20.2582 8.64497 22.5 12.5873 22.5C15.312 22.5 17.6011 21.6114 19.2673 20.0818L16.0185 17.5832Z\" fill=\"#34A853\"/>\n        <path d =\"M6.60832 12.5006C6.60832 11.8351 6.72018 11.1917 6.92389 10.5869V8.00879H3.57271C2.88622 9.35971 2.5 10.8846 2.5 12.5006C2.5 14.1166 2.8874 15.6415 3.57271 16.9924L6.92389 14.4143C6.72018 13.8095 6.60832 13.1661 6.60832 12.5006Z\" fill=\"#FABB05\"/>\n        <path d =\"M12.5873 6.4582C14.0745 6.4582 15.4062 6.96611 16.4577 7.95858L19.3367 5.10611C17.5881 3.4913 15.3085 2.5 12.5873 2.5C8.64614 2.5 5.23255 4.74181 3.57227 8.00879L6.92345 10.5869C7.72298 8.21662 9.95553 6.4582 12.5873 6.4582Z\" fill=\"#E94235\"/>\n        </svg>";

    private const string AppleIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"25\" height=\"25\" viewBox=\"0 0 25 25\" fill=\"none\">\n        <path d=\"M15.3993 5.69794C16.0083 4.95003 16.4397 3.93133 16.4397 2.89974C16.4397 2.7579 16.427 2.61605 16.4017 2.5C15.412 2.53868 14.2193 3.17054 13.5087 4.0216C12.9504 4.66634 12.4302 5.69794 12.4302 6.72953C12.4302 6.88427 12.4556 7.03901 12.4683 7.09059C12.5317 7.10348 12.6332 7.11638 12.7347 7.11638C13.6229 7.11638 14.7395 6.51032 15.3993 5.69794ZM16.0971 7.33559C14.6126 7.33559 13.4072 8.25113 12.6332 8.25113C11.8085 8.25113 10.73 7.38717 9.43577 7.38717C6.98692 7.38717 4.5 9.45035 4.5 13.3317C4.5 15.756 5.41356 18.3092 6.55551 19.9597C7.53251 21.3524 8.38263 22.5 9.6134 22.5C10.8315 22.5 11.3644 21.6747 12.8743 21.6747C14.4096 21.6747 14.7522 22.4742 16.0971 22.4742C17.4294 22.4742 18.3176 21.2363 19.155 20.0113C20.094 18.6057 20.4873 17.2389 20.5 17.1744C20.4239 17.1486 17.8735 16.0912 17.8735 13.1254C17.8735 10.5593 19.8783 9.41167 19.9925 9.32141C18.6729 7.38717 16.6554 7.33559 16.0971 7.33559Z\" fill=\"black\"/>\n        </svg>";

    #endregion
    /// <summary>
    /// Also wired as the OnRetry callback of the unknown-error alert. Clearing UnknownError and
    /// re-reading the session id is what brings the form back after a failure.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsContentLoaded = true;
        UnknownError = false;
        BaseUrl = NavManager.BaseUri;
        _sessionId = await TokenStore.SessionIdAsync();

    }
    #region OnSubmit

    protected async Task SubmitEmailAddress()
    {
        // Switches LoadingWrapper to its loading state while the delegate is awaited.
        IsContentLoaded = false;
        try
        {
            ApiResponseBase<Account.Application.Dto.Authentication.OtpResultDto> response =
                await OnRequestEmailOtp!(Email);

            // On success nothing else happens in this method. Any follow-up step belongs to the
            // parent's delegate.
            if (!response.Success)
            {
                Error = response.Error;
                if (response.Error.Values != null)
                {
                    // Values must hold a "dueDate" entry that DateTimeOffset.Parse accepts. A
                    // missing key or bad text throws, and the catch below turns that into the
                    // unknown-error view.
                    _dueDate = DateTimeOffset.Parse(response.Error.Values["dueDate"]);
                    // .DateTime drops the offset before conversion to the user's zone. For
                    // example, a message "Try again after __dueDate__" gets the placeholder
                    // replaced with that converted time, formatted for the user's zone.
                    Error.Message = Error.Message.Replace("__dueDate__", DateTimeUtil.ToTimeZone(_dueDate.DateTime, BaseInfo.UserTimeZone).ToTimeZoneString(BaseInfo.UserTimeZone, true));
                }

            }
        }
        catch (Exception ex)
        {
            // Covers the delegate throwing, a null delegate, and a bad dueDate. The details go to
            // the log, and the user sees only the retry view.
            UnknownError = true;
            Logger.LogError(ex, "Error in login");
        }


        // Reached on both the success and failure paths, so the loader is lifted after every
        // submit. Because this method runs as an EventCallback, Blazor re-renders once the task
        // completes.
        IsContentLoaded = true;
    }
    #endregion
    #region Services Login
    /// <summary>
    /// Leaves the app for the Google sign-in flow. The server at the configured base address is
    /// given the session id and an address to come back to.
    /// </summary>
    protected void StartGoogleAuthentication()
    {
        try
        {
            string? authority = Configuration["Authentication:Google:Authority"];
            // With base address "X/", authority "auth/g" and session "S", this yields
            // "X/auth/g?sessionId=S&returnUrl=" followed by the app's base URI and
            // "oauth/external". A missing config key interpolates as an empty string.
            string baseUrl = $"{BrideMexConfiguration.BaseAddress}{authority}?sessionId={_sessionId}&returnUrl={NavManager.BaseUri}{"oauth/external"}";
            // forceLoad true makes the browser do a full page load instead of an in-app route
            // change, which is needed because the target is outside this app.
            NavManager.NavigateTo(baseUrl, true);
        }
        catch (Exception ex)
        {
            UnknownError = true;
            Logger.LogError(ex, "Error in login with Google");
        }
    }
    /// <summary>
    /// Same shape as StartGoogleAuthentication, using the Apple authority key and its own log
    /// message.
    /// </summary>
    protected void StartAppleAuthentication()
    {
        try
        {
            string? authority = Configuration["Authentication:Apple:Authority"];
            string baseUrl = $"{BrideMexConfiguration.BaseAddress}{authority}?sessionId={_sessionId}&returnUrl={NavManager.BaseUri}{"oauth/external"}";
            NavManager.NavigateTo(baseUrl, true);
        }
        catch (Exception ex)
        {
            UnknownError = true;
            Logger.LogError(ex, "Error in login with Apple");
        }

    }
    #endregion
    #region Validations
    /// <summary>
    /// Called by the text field on every change because Immediate is on. Returning a string marks
    /// the field invalid and shows that text; returning null accepts the value.
    /// </summary>
    protected string? EmailValidation(string value)
    {
        // Clears any server error left by an earlier submit once the user edits the address.
        // StateHasChanged makes the alert's Show flag update right away.
        Error = new();
        StateHasChanged();
        // A null value passes this check and sets Success to true. Emptiness is left to the
        // field's Required flag.
        if (value is not null && !value!.IsValidEmailAddress())
        {
            Success = false;
            return SignupResource.EmailAddressIsInvalid;
        }
        else
            Success = true;

        // Re-renders so the Next button's Disabled state follows the new Success value.
        StateHasChanged();
        return null;


    }
    #endregion
    #region Rendering
    /// <summary>
    /// Hand-written render tree. Each sequence number is a fixed literal, unique within its
    /// fragment, so Blazor's diff can match frames between renders; keep them constant and never
    /// compute them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddComponentParameter(1, "IsLoaded", IsContentLoaded);
        builder.AddAttribute(2, "ContentWrapper", (RenderFragment)(wrapper =>
        {
            // An unknown error replaces the whole paper. The early return skips every form frame
            // below.
            if (UnknownError)
            {
                wrapper.OpenComponent<Common.Alert.UnknownError>(3);
                wrapper.AddComponentParameter(4, "OnRetry", EventCallback.Factory.Create(this, OnInitializedAsync));
                wrapper.CloseComponent();
                return;
            }

            wrapper.OpenComponent<MudPaper>(5);
            wrapper.AddComponentParameter(6, "Elevation", 0);
            wrapper.AddComponentParameter(7, "Class", "sign-up page-wrapper pa-6");
            wrapper.AddAttribute(8, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MainTitle>(9);
                paper.AddComponentParameter(10, "Title", SignupResource.SignUp);
                paper.AddComponentParameter(11, "Class", "title typo__400--32");
                paper.CloseComponent();
                paper.AddMarkupContent(12, "\n");

                paper.OpenComponent<MudLink>(13);
                paper.AddComponentParameter(14, "Href", "qr-code-login");
                paper.AddComponentParameter(15, "Color", Color.Primary);
                paper.AddComponentParameter(16, "Class", "typo__400--16");
                paper.AddAttribute(17, "ChildContent", (RenderFragment)(link => link.AddContent(18, SignupResource.LoginByQRCode)));
                paper.CloseComponent();
                paper.AddMarkupContent(19, "\n");

                paper.OpenElement(20, "div");
                paper.AddAttribute(21, "class", "mt-7");

                paper.OpenComponent<MudButton>(22);
                paper.AddComponentParameter(23, "Variant", Variant.Filled);
                paper.AddComponentParameter(24, "DropShadow", false);
                paper.AddComponentParameter(25, "ButtonType", ButtonType.Submit);
                paper.AddComponentParameter(26, "Color", Color.Default);
                paper.AddComponentParameter(27, "FullWidth", true);
                paper.AddComponentParameter(28, "Size", Size.Large);
                // Despite ButtonType.Submit, this button's action is the OnClick handler that
                // starts the external Google flow.
                paper.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, StartGoogleAuthentication));
                paper.AddComponentParameter(30, "Class", "d-flex align-center gap-1 platform-btn my-1 sign-up__google");
                paper.AddAttribute(31, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenElement(32, "div");
                    button.AddAttribute(33, "class", "d-flex align-center gap-2");
                    button.AddContent(34, new MarkupString(GoogleIcon));
                    button.AddMarkupContent(35, "\n");
                    button.AddContent(36, SignupResource.ContinueWithGoogle);
                    button.CloseElement();
                }));
                paper.CloseComponent();
                paper.AddMarkupContent(37, "\n");

                paper.OpenComponent<MudButton>(38);
                paper.AddComponentParameter(39, "Variant", Variant.Filled);
                paper.AddComponentParameter(40, "DropShadow", false);
                paper.AddComponentParameter(41, "ButtonType", ButtonType.Submit);
                paper.AddComponentParameter(42, "Color", Color.Default);
                paper.AddComponentParameter(43, "FullWidth", true);
                paper.AddComponentParameter(44, "Size", Size.Large);
                paper.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAppleAuthentication));
                paper.AddComponentParameter(46, "Class", "platform-btn my-1 mb-3 sign-up__apple");
                paper.AddAttribute(47, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenElement(48, "div");
                    button.AddAttribute(49, "class", "d-flex align-center gap-2");
                    button.AddContent(50, new MarkupString(AppleIcon));
                    button.AddMarkupContent(51, "\n");
                    button.AddContent(52, SignupResource.ContinueWithApple);
                    button.CloseElement();
                }));
                paper.CloseComponent();

                paper.CloseElement();
                paper.AddMarkupContent(53, "\n");

                paper.OpenElement(54, "div");
                paper.AddAttribute(55, "class", "d-flex align-center sign-up__divider-wrapper gap-2");
                paper.OpenComponent<MudDivider>(56);
                paper.AddComponentParameter(57, "Class", "my-4 color-neutral--400 sign-up__divider");
                paper.CloseComponent();
                paper.AddMarkupContent(58, "\n");
                paper.OpenComponent<MudText>(59);
                paper.AddComponentParameter(60, "Class", "ma-4 color-neutral--400 typo__400--16");
                paper.AddAttribute(61, "ChildContent", (RenderFragment)(text => text.AddContent(62, SignupResource.Or)));
                paper.CloseComponent();
                paper.AddMarkupContent(63, "\n");
                paper.OpenComponent<MudDivider>(64);
                paper.AddComponentParameter(65, "Class", "my-4 color-neutral--400 sign-up__divider");
                paper.CloseComponent();
                paper.CloseElement();
                paper.AddMarkupContent(66, "\n");

                paper.OpenComponent<AlertMessage>(67);
                paper.AddComponentParameter(68, "Class", "sign-up__error");
                // The alert stays mounted and is toggled through Show rather than added and
                // removed.
                paper.AddComponentParameter(69, "Show", Error.Code != 0);
                paper.AddComponentParameter(70, "Error", Error);
                paper.CloseComponent();
                paper.AddMarkupContent(71, "\n");

                paper.OpenComponent<MudText>(72);
                paper.AddComponentParameter(73, "Class", "mt-6 typo__400--14 color-neutral--800");
                paper.AddComponentParameter(74, "Color", Color.Tertiary);
                paper.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, SignupResource.EmailAddress)));
                paper.CloseComponent();
                paper.AddMarkupContent(77, "\n");

                paper.OpenComponent<MudTextField<string>>(78);
                paper.AddComponentParameter(79, "Placeholder", SignupResource.EnterYourEmailAddress);
                paper.AddComponentParameter(80, "Variant", Variant.Outlined);
                paper.AddComponentParameter(81, "Clearable", true);
                paper.AddComponentParameter(82, "Required", true);
                // Immediate pushes every keystroke through ValueChanged and Validation instead of
                // waiting for blur.
                paper.AddComponentParameter(83, "Immediate", true);
                paper.AddComponentParameter(84, "Margin", Margin.Dense);
                paper.AddComponentParameter(85, "Class", "sign-up__email-input");
                paper.AddComponentParameter(86, "UserAttributes", new Dictionary<string, object> { { "name", "email" } });
                paper.AddComponentParameter(87, "Validation", new Func<string, string?>(EmailValidation));
                paper.AddComponentParameter(88, "Value", Email);
                // Writes the typed text back to Email, which SubmitEmailAddress later sends. Value
                // on the line above completes the two-way binding.
                paper.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => Email = value)));
                paper.CloseComponent();
                paper.AddMarkupContent(90, "\n");

                paper.OpenElement(91, "div");
                paper.AddAttribute(92, "class", "my-8");
                paper.OpenComponent<MudText>(93);
                paper.AddComponentParameter(94, "Class", "color-neutral--800 typo__500--20");
                paper.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, SignupResource.WhyDoWeNeedEmail)));
                paper.CloseComponent();
                paper.AddMarkupContent(97, "\n");
                paper.OpenComponent<MudText>(98);
                paper.AddComponentParameter(99, "Class", "color-neutral--600 typo__400--14 sign-up__desc");
                paper.AddAttribute(100, "ChildContent", (RenderFragment)(text => text.AddContent(101, SignupResource.NeedEmailDescription)));
                paper.CloseComponent();
                paper.CloseElement();
                paper.AddMarkupContent(102, "\n");

                paper.OpenComponent<MudButton>(103);
                paper.AddComponentParameter(104, "Variant", Variant.Filled);
                paper.AddComponentParameter(105, "DropShadow", false);
                paper.AddComponentParameter(106, "ButtonType", ButtonType.Submit);
                paper.AddComponentParameter(107, "Color", Color.Primary);
                // Next stays disabled until EmailValidation has accepted the current text.
                paper.AddComponentParameter(108, "Disabled", !Success);
                paper.AddComponentParameter(109, "FullWidth", true);
                paper.AddComponentParameter(110, "Size", Size.Large);
                paper.AddComponentParameter(111, "Class", "platform-btn sign-up__submit-btn");
                // The only trigger for the email path. A click runs SubmitEmailAddress, which
                // drives the loader and error state described above.
                paper.AddComponentParameter(112, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitEmailAddress));
                paper.AddAttribute(113, "ChildContent", (RenderFragment)(button => button.AddContent(114, SignupResource.Next)));
                paper.CloseComponent();
            }));
            wrapper.CloseComponent();
        }));
        builder.CloseComponent();
    }
    #endregion
}
