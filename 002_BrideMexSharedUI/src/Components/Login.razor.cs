/*
 * Renders a sign-in form through a hand-written Blazor render tree and passes the entered
 * credentials to a submit delegate supplied by the parent. Model holds the username and password,
 * which the MudBlazor text fields write into. EditForm runs validation and calls ExecuteLogin only
 * when it passes. ExecuteLogin clears _isContentLoaded so LoadingWrapper shows its loading state
 * during the call. It then navigates to the dashboard, stores the returned Error for the alert, or
 * sets _unknownError, which replaces the whole form with an UnknownError view. OnAdornmentClick
 * switches the password field between masked and plain text, and two controls lead to the QR code
 * login page.
 */
#nullable enable
#nullable disable warnings
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components;

public class Login : ComponentBase
{
    /// <summary>
    /// Performs the actual authentication. It receives the same Model instance the form edits, and
    /// the returned Success flag decides between navigating and showing the error. If it is left
    /// unset, invoking it inside ExecuteLogin throws, and the catch there turns that into the
    /// unknown-error view.
    /// </summary>
    [Parameter] public Func<Authentication,Task<ApiResponseBase<TokenResponse>>>? SubmitLoginForm { get; set; }
    /// <summary>
    /// Used for the "dashboard" and "qr-code-login" moves; these relative URIs are resolved against
    /// the app's base URI.
    /// </summary>
    [Inject] protected NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Receives only the exceptions caught around the submit delegate in ExecuteLogin.
    /// </summary>
    [Inject] private ILogger<Login> Logger { get; set; }
    /// <summary>
    /// A single instance lives for the component's lifetime. It is handed to EditForm and to
    /// SubmitLoginForm, and the fields' ValueChanged callbacks write into it, so typed values
    /// survive a failed attempt or a retry.
    /// </summary>
    private Authentication Model { get; set; } = new Authentication();
    /// <summary>
    /// Starts masked. OnAdornmentClick flips it together with _isShow and _passwordInputIcon, and
    /// every render passes it to the password field's InputType.
    /// </summary>
    private InputType _passwordInput = InputType.Password;

    /// <summary>
    /// SVG markup passed as the password field's AdornmentIcon. Its initial value is the same
    /// markup OnAdornmentClick restores when it hides the password, so the icon always matches the
    /// masked state.
    /// </summary>
    private string _passwordInputIcon =
        @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M16.0788 12.4788L14.9557 11.3558C15.1057 10.5275 14.8695 9.78298 14.2471 9.1221C13.6246 8.4612 12.8608 8.20575 11.9557 8.35575L10.8327 7.2327C11.0583 7.13142 11.2897 7.05546 11.5269 7.00483C11.7641 6.95418 12.0237 6.92885 12.3057 6.92885C13.4403 6.92885 14.4035 7.32468 15.1951 8.11635C15.9868 8.90802 16.3826 9.87115 16.3826 11.0057C16.3826 11.2878 16.3573 11.5506 16.3067 11.7942C16.256 12.0378 16.1801 12.266 16.0788 12.4788ZM19.2596 15.5903L18.1557 14.5557C18.7891 14.0724 19.3516 13.5432 19.8432 12.9682C20.3349 12.3932 20.7557 11.7391 21.1057 11.0057C20.2724 9.32242 19.0766 7.98492 17.5182 6.99325C15.9599 6.00158 14.2224 5.50575 12.3057 5.50575C11.8224 5.50575 11.3474 5.53908 10.8807 5.60575C10.4141 5.67242 9.95573 5.77242 9.50573 5.90575L8.34037 4.7404C8.97242 4.48912 9.61793 4.30386 10.2769 4.18462C10.9359 4.06539 11.6121 4.00578 12.3057 4.00578C14.5288 4.00578 16.5519 4.59487 18.3749 5.77307C20.198 6.95127 21.5717 8.49422 22.4961 10.4019C22.5397 10.4788 22.5698 10.5702 22.5865 10.6759C22.6031 10.7817 22.6115 10.8916 22.6115 11.0057C22.6115 11.1198 22.6006 11.2298 22.5788 11.3356C22.557 11.4413 22.5294 11.5327 22.4961 11.6096C22.1256 12.3891 21.6688 13.1131 21.1259 13.7817C20.5829 14.4503 19.9608 15.0532 19.2596 15.5903ZM19.5403 20.848L16.0211 17.3595C15.5083 17.5493 14.94 17.7044 14.3163 17.825C13.6926 17.9455 13.0224 18.0057 12.3057 18.0057C10.0698 18.0057 8.04517 17.4166 6.2317 16.2384C4.41825 15.0602 3.04614 13.5173 2.11537 11.6096C2.07179 11.5327 2.04167 11.4413 2.025 11.3356C2.00833 11.2298 2 11.1198 2 11.0057C2 10.8916 2.00833 10.7843 2.025 10.6837C2.04167 10.583 2.07179 10.4942 2.11537 10.4173C2.49102 9.64807 2.94616 8.93717 3.48077 8.2846C4.01539 7.63203 4.59039 7.05191 5.20577 6.54422L2.94807 4.27112C2.80961 4.13266 2.73877 3.96119 2.73557 3.75672C2.73237 3.55224 2.80833 3.37243 2.96345 3.2173C3.10832 3.07243 3.28396 3 3.49037 3C3.69677 3 3.87241 3.07243 4.01728 3.2173L20.5942 19.7942C20.7326 19.9327 20.806 20.1041 20.8144 20.3086C20.8227 20.5131 20.7493 20.6929 20.5942 20.848C20.4493 20.9929 20.2737 21.0653 20.0673 21.0653C19.8609 21.0653 19.6852 20.9929 19.5403 20.848ZM6.2596 7.59803C5.7314 8.01854 5.21762 8.524 4.71825 9.1144C4.21888 9.70478 3.81471 10.3352 3.50572 11.0057C4.33906 12.6891 5.53489 14.0266 7.09323 15.0182C8.65156 16.0099 10.3891 16.5057 12.3057 16.5057C12.7609 16.5057 13.2141 16.4673 13.6654 16.3903C14.1167 16.3134 14.4994 16.234 14.8135 16.1519L13.548 14.8557C13.3775 14.9249 13.1801 14.9801 12.9557 15.0211C12.7314 15.0621 12.5147 15.0826 12.3057 15.0826C11.1711 15.0826 10.208 14.6868 9.41633 13.8951C8.62466 13.1035 8.22883 12.1403 8.22883 11.0057C8.22883 10.8032 8.24934 10.5913 8.29037 10.3702C8.33141 10.149 8.38653 9.94676 8.45575 9.76342L6.2596 7.59803Z"" />
    </svg>";

    /// <summary>
    /// SVG markup for the icon button at the top of the page, which is rendered in every non-error
    /// state.
    /// </summary>
    private const string BackIcon =
        @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M11.0962 19.0885L4.6404 12.6327C4.54682 12.5391 4.48079 12.4404 4.44233 12.3365C4.40388 12.2327 4.38465 12.1205 4.38465 12C4.38465 11.8795 4.40388 11.7673 4.44233 11.6635C4.48079 11.5596 4.54682 11.4609 4.6404 11.3673L11.1058 4.90195C11.2442 4.76349 11.4141 4.69169 11.6154 4.68655C11.8167 4.68144 11.9949 4.75644 12.15 4.91155C12.3051 5.05642 12.3852 5.2295 12.3904 5.43078C12.3955 5.63205 12.3205 5.81025 12.1654 5.96538L6.88073 11.25H18.4885C18.7013 11.25 18.8795 11.3218 19.0231 11.4654C19.1666 11.609 19.2384 11.7872 19.2384 12C19.2384 12.2128 19.1666 12.391 19.0231 12.5346C18.8795 12.6782 18.7013 12.75 18.4885 12.75H6.88073L12.175 18.0443C12.3135 18.1827 12.3852 18.3551 12.3904 18.5615C12.3955 18.7679 12.3205 18.9436 12.1654 19.0885C12.0205 19.2436 11.8449 19.3211 11.6385 19.3211C11.4321 19.3211 11.2513 19.2436 11.0962 19.0885Z"" />
    </svg>";

    /// <summary>
    /// Holds the Error from the last failed result. The alert is shown only while its Code is
    /// non-zero. It is not reset before a new attempt, so an earlier message can remain until
    /// another failure replaces it.
    /// </summary>
    private Error _error = new();
    /// <summary>
    /// True while the password is shown as plain text; it decides which branch OnAdornmentClick
    /// takes.
    /// </summary>
    private bool _isShow;
    /// <summary>
    /// Passed as IsLoaded to LoadingWrapper. It is false only while ExecuteLogin awaits the submit
    /// delegate.
    /// </summary>
    private bool _isContentLoaded;
    /// <summary>
    /// When true, the render tree shows only UnknownError instead of the form. The catch in
    /// ExecuteLogin sets it, and OnInitialized clears it.
    /// </summary>
    private bool _unknownError;

    /// <summary>
    /// Besides first-time setup, this also serves as UnknownError's OnRetry callback. A retry
    /// therefore clears _unknownError and restores _isContentLoaded, and because the EventCallback
    /// targets this component, a re-render brings the form back with Model's values intact.
    /// </summary>
    protected override void OnInitialized()
    {
        _isContentLoaded = true;
        _unknownError = false;
    }

    /// <summary>
    /// Reached only through EditForm's OnValidSubmit, so Model has already passed validation when
    /// it runs.
    /// </summary>
    private async Task ExecuteLogin()
    {
        // Must be set before the await. The handler's first render happens when the method yields,
        // so LoadingWrapper sees IsLoaded false for the whole time the delegate runs.
        _isContentLoaded = false;
        try
        {
            // The null-forgiving operators only silence warnings. A missing delegate or a null
            // returned task throws here, and that lands in the catch below.
            var result = await SubmitLoginForm!(Model)!;
            // If the delegate returns a null result, reading Success throws as well and is handled
            // by the same catch.
            if (result.Success)
            {
                // forceLoad false keeps client-side routing without reloading the app, and replace
                // false adds a new history entry.
                NavigationManager.NavigateTo("dashboard", false, false);
            }
            else
            {
                // Replaces the previous error object. Whether the alert appears on the next render
                // depends only on this object's Code being non-zero.
                _error = result.Error;
            }
        }
        catch (Exception e)
        {
            // Every exception from the delegate call ends here, including null-reference ones, and
            // is shown as the generic unknown-error view rather than in the form alert.
            _unknownError = true;
            Logger.LogError(e, "Error in login");
        }

        // No branch returns early, so this line runs after success, after a reported failure and
        // after the catch, and the loading state is always lifted. StateHasChanged queues a render
        // with the final flags.
        _isContentLoaded = true;
        StateHasChanged();
    }

    /// <summary>
    /// Toggles three fields as one unit so the input type and icon never disagree. Example: on the
    /// first click _isShow is false, so the else branch sets it to true, switches to Text and swaps
    /// in the second icon; a second click reverses all three.
    /// </summary>
    private void OnAdornmentClick()
    {
        if (_isShow)
        {
            _isShow = false;
            // Same markup as the field initializer, restoring the icon that goes with the masked
            // state.
            _passwordInputIcon = @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M16.0788 12.4788L14.9557 11.3558C15.1057 10.5275 14.8695 9.78298 14.2471 9.1221C13.6246 8.4612 12.8608 8.20575 11.9557 8.35575L10.8327 7.2327C11.0583 7.13142 11.2897 7.05546 11.5269 7.00483C11.7641 6.95418 12.0237 6.92885 12.3057 6.92885C13.4403 6.92885 14.4035 7.32468 15.1951 8.11635C15.9868 8.90802 16.3826 9.87115 16.3826 11.0057C16.3826 11.2878 16.3573 11.5506 16.3067 11.7942C16.256 12.0378 16.1801 12.266 16.0788 12.4788ZM19.2596 15.5903L18.1557 14.5557C18.7891 14.0724 19.3516 13.5432 19.8432 12.9682C20.3349 12.3932 20.7557 11.7391 21.1057 11.0057C20.2724 9.32242 19.0766 7.98492 17.5182 6.99325C15.9599 6.00158 14.2224 5.50575 12.3057 5.50575C11.8224 5.50575 11.3474 5.53908 10.8807 5.60575C10.4141 5.67242 9.95573 5.77242 9.50573 5.90575L8.34037 4.7404C8.97242 4.48912 9.61793 4.30386 10.2769 4.18462C10.9359 4.06539 11.6121 4.00578 12.3057 4.00578C14.5288 4.00578 16.5519 4.59487 18.3749 5.77307C20.198 6.95127 21.5717 8.49422 22.4961 10.4019C22.5397 10.4788 22.5698 10.5702 22.5865 10.6759C22.6031 10.7817 22.6115 10.8916 22.6115 11.0057C22.6115 11.1198 22.6006 11.2298 22.5788 11.3356C22.557 11.4413 22.5294 11.5327 22.4961 11.6096C22.1256 12.3891 21.6688 13.1131 21.1259 13.7817C20.5829 14.4503 19.9608 15.0532 19.2596 15.5903ZM19.5403 20.848L16.0211 17.3595C15.5083 17.5493 14.94 17.7044 14.3163 17.825C13.6926 17.9455 13.0224 18.0057 12.3057 18.0057C10.0698 18.0057 8.04517 17.4166 6.2317 16.2384C4.41825 15.0602 3.04614 13.5173 2.11537 11.6096C2.07179 11.5327 2.04167 11.4413 2.025 11.3356C2.00833 11.2298 2 11.1198 2 11.0057C2 10.8916 2.00833 10.7843 2.025 10.6837C2.04167 10.583 2.07179 10.4942 2.11537 10.4173C2.49102 9.64807 2.94616 8.93717 3.48077 8.2846C4.01539 7.63203 4.59039 7.05191 5.20577 6.54422L2.94807 4.27112C2.80961 4.13266 2.73877 3.96119 2.73557 3.75672C2.73237 3.55224 2.80833 3.37243 2.96345 3.2173C3.10832 3.07243 3.28396 3 3.49037 3C3.69677 3 3.87241 3.07243 4.01728 3.2173L20.5942 19.7942C20.7326 19.9327 20.806 20.1041 20.8144 20.3086C20.8227 20.5131 20.7493 20.6929 20.5942 20.848C20.4493 20.9929 20.2737 21.0653 20.0673 21.0653C19.8609 21.0653 19.6852 20.9929 19.5403 20.848ZM6.2596 7.59803C5.7314 8.01854 5.21762 8.524 4.71825 9.1144C4.21888 9.70478 3.81471 10.3352 3.50572 11.0057C4.33906 12.6891 5.53489 14.0266 7.09323 15.0182C8.65156 16.0099 10.3891 16.5057 12.3057 16.5057C12.7609 16.5057 13.2141 16.4673 13.6654 16.3903C14.1167 16.3134 14.4994 16.234 14.8135 16.1519L13.548 14.8557C13.3775 14.9249 13.1801 14.9801 12.9557 15.0211C12.7314 15.0621 12.5147 15.0826 12.3057 15.0826C11.1711 15.0826 10.208 14.6868 9.41633 13.8951C8.62466 13.1035 8.22883 12.1403 8.22883 11.0057C8.22883 10.8032 8.24934 10.5913 8.29037 10.3702C8.33141 10.149 8.38653 9.94676 8.45575 9.76342L6.2596 7.59803Z"" />
    </svg>";
            _passwordInput = InputType.Password;
        }
        else
        {
            _isShow = true;
            _passwordInputIcon = @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M12.308 16.0769C13.4411 16.0769 14.4035 15.6803 15.1951 14.8871C15.9868 14.0939 16.3826 13.1308 16.3826 11.9977C16.3826 10.8646 15.986 9.90224 15.1929 9.11058C14.3997 8.31891 13.4366 7.92308 12.3035 7.92308C11.1704 7.92308 10.208 8.31966 9.41633 9.11282C8.62466 9.90601 8.22883 10.8692 8.22883 12.0023C8.22883 13.1353 8.62541 14.0977 9.41858 14.8894C10.2118 15.681 11.1749 16.0769 12.308 16.0769ZM12.3057 14.7C11.5557 14.7 10.9182 14.4375 10.3932 13.9125C9.86823 13.3875 9.60573 12.75 9.60573 12C9.60573 11.25 9.86823 10.6125 10.3932 10.0875C10.9182 9.56247 11.5557 9.29997 12.3057 9.29997C13.0557 9.29997 13.6932 9.56247 14.2182 10.0875C14.7432 10.6125 15.0057 11.25 15.0057 12C15.0057 12.75 14.7432 13.3875 14.2182 13.9125C13.6932 14.4375 13.0557 14.7 12.3057 14.7ZM12.3057 19C10.1173 19 8.11119 18.4243 6.28748 17.273C4.46378 16.1217 3.07307 14.5653 2.11537 12.6038C2.07179 12.5269 2.04167 12.4353 2.025 12.3291C2.00833 12.223 2 12.1132 2 12C2 11.8867 2.00833 11.777 2.025 11.6708C2.04167 11.5646 2.07179 11.4731 2.11537 11.3961C3.07307 9.43461 4.46378 7.87821 6.28748 6.72692C8.11119 5.57564 10.1173 5 12.3057 5C14.4942 5 16.5003 5.57564 18.324 6.72692C20.1477 7.87821 21.5384 9.43461 22.4961 11.3961C22.5397 11.4731 22.5698 11.5646 22.5865 11.6708C22.6031 11.777 22.6115 11.8867 22.6115 12C22.6115 12.1132 22.6031 12.223 22.5865 12.3291C22.5698 12.4353 22.5397 12.5269 22.4961 12.6038C21.5384 14.5653 20.1477 16.1217 18.324 17.273C16.5003 18.4243 14.4942 19 12.3057 19ZM12.3057 17.5C14.1891 17.5 15.9182 17.0041 17.4932 16.0125C19.0682 15.0208 20.2724 13.6833 21.1057 12C20.2724 10.3166 19.0682 8.97914 17.4932 7.98747C15.9182 6.99581 14.1891 6.49997 12.3057 6.49997C10.4224 6.49997 8.69323 6.99581 7.11823 7.98747C5.54323 8.97914 4.33906 10.3166 3.50572 12C4.33906 13.6833 5.54323 15.0208 7.11823 16.0125C8.69323 17.0041 10.4224 17.5 12.3057 17.5Z"" />
    </svg>";
            _passwordInput = InputType.Text;
        }
    }

    /// <summary>
    /// Bound to the outlined button at the bottom of the form; it leaves without submitting.
    /// </summary>
    private void OnLoginWithQrCodeClick()
    {
        NavigationManager.NavigateTo("qr-code-login", false, false);
    }

    /// <summary>
    /// Sequence numbers are fixed literals that rise through the source, including inside nested
    /// fragments. The diffing algorithm uses them to match frames between renders, so they must
    /// stay unique and unchanged when elements are added or moved.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // LoadingWrapper receives the loading flag and a ContentWrapper fragment. Everything below
        // is built lazily inside that fragment, so the flags are read at the moment it renders.
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddComponentParameter(1, "IsLoaded", _isContentLoaded);
        builder.AddAttribute(2, "ContentWrapper", (RenderFragment)(wrapperBuilder =>
        {
            // The early return means that in the error state nothing else is built, including the
            // back button and the form.
            if (_unknownError)
            {
                wrapperBuilder.OpenComponent<UnknownError>(3);
                // Wiring OnInitialized as the retry handler resets both flags without touching
                // Model or _error.
                wrapperBuilder.AddComponentParameter(4, "OnRetry", EventCallback.Factory.Create(this, OnInitialized));
                wrapperBuilder.CloseComponent();
                return;
            }

            // Elevation 0 renders the paper flat; the class string carries the page's layout and
            // padding.
            wrapperBuilder.OpenComponent<MudPaper>(5);
            wrapperBuilder.AddComponentParameter(6, "Elevation", 0);
            wrapperBuilder.AddComponentParameter(7, "Class", "login page-wrapper pa-6");
            wrapperBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                // Navigates to the same "qr-code-login" route as the QR button further down, using
                // the same forceLoad and replace values.
                paperBuilder.OpenComponent<MudIconButton>(9);
                paperBuilder.AddComponentParameter(10, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("qr-code-login", false, false)));
                paperBuilder.AddComponentParameter(11, "Icon", BackIcon);
                paperBuilder.CloseComponent();
                // These whitespace markup frames reproduce the spacing between elements that a
                // markup layout would emit.
                paperBuilder.AddMarkupContent(12, "\n                ");

                paperBuilder.OpenComponent<MainTitle>(13);
                paperBuilder.AddComponentParameter(14, "Title", LoginResource.SignIn);
                paperBuilder.AddComponentParameter(15, "Class", "mt-8 title typo__400--32");
                paperBuilder.CloseComponent();
                paperBuilder.AddMarkupContent(16, "\n\n                ");

                // OnValidSubmit fires only when all validators pass. Submitting with invalid input
                // shows validation messages and never calls ExecuteLogin.
                paperBuilder.OpenComponent<EditForm>(17);
                paperBuilder.AddComponentParameter(18, "Model", Model);
                paperBuilder.AddComponentParameter(19, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ExecuteLogin));
                // The EditContext parameter is not used; the fields read and write Model directly.
                paperBuilder.AddAttribute(20, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                {
                    formBuilder.OpenComponent<MudText>(21);
                    formBuilder.AddComponentParameter(22, "Class", "mt-4 mb-6");
                    formBuilder.AddComponentParameter(23, "Color", Color.Tertiary);
                    formBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(25, LoginResource.NewToBrideMex);
                        textBuilder.AddMarkupContent(26, "\n                        ");
                        // Plain link to "signup"; it goes through normal navigation rather than a
                        // callback.
                        textBuilder.OpenComponent<MudLink>(27);
                        textBuilder.AddComponentParameter(28, "Href", "signup");
                        textBuilder.AddComponentParameter(29, "Color", Color.Primary);
                        textBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            linkBuilder.AddContent(31, LoginResource.SignUpInMobile);
                        }));
                        textBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(32, "\n                    ");

                    // Validates Model against its data annotations when the form submits. This is
                    // what gates OnValidSubmit, separately from the text fields' own Required
                    // checks.
                    formBuilder.OpenComponent<DataAnnotationsValidator>(33);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(34, "\n                    ");

                    formBuilder.OpenComponent<AlertMessage>(35);
                    formBuilder.AddComponentParameter(36, "Class", "login__error");
                    // Recomputed on every render from the current _error, so assigning a new Error
                    // in ExecuteLogin is enough to show or hide the alert.
                    formBuilder.AddComponentParameter(37, "Show", _error.Code != 0);
                    formBuilder.AddComponentParameter(38, "Error", _error);
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(39, "\n\n                    ");

                    formBuilder.OpenComponent<MudText>(40);
                    formBuilder.AddComponentParameter(41, "Color", Color.Tertiary);
                    formBuilder.AddComponentParameter(42, "Class", "mt-8");
                    formBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(44, LoginResource.EmailOrGpn);
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(45, "\n                    ");

                    // The For expression ties validation messages to Model.Username. Value
                    // together with ValueChanged implements two-way binding by hand.
                    formBuilder.OpenComponent<MudTextField<string>>(46);
                    formBuilder.AddComponentParameter(47, "Variant", Variant.Outlined);
                    formBuilder.AddComponentParameter(48, "Required", true);
                    formBuilder.AddComponentParameter(49, "Margin", Margin.Dense);
                    formBuilder.AddComponentParameter(50, "Class", "login__username-input");
                    formBuilder.AddComponentParameter(51, "RequiredError", LoginResource.UsernameIsRequired);
                    formBuilder.AddComponentParameter(52, "For", (Expression<Func<string>>)(() => Model.Username));
                    // Renders a name attribute on the underlying input element.
                    formBuilder.AddComponentParameter(53, "UserAttributes", new Dictionary<string, object> { { "name", "username" } });
                    formBuilder.AddComponentParameter(54, "Value", Model.Username);
                    // Writes each change straight into Model, so the EditForm and the submit
                    // delegate see the latest text without any extra copy.
                    formBuilder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        Model.Username = value;
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(56, "\n\n                    ");

                    formBuilder.OpenComponent<MudText>(57);
                    formBuilder.AddComponentParameter(58, "Color", Color.Tertiary);
                    formBuilder.AddComponentParameter(59, "Class", "mt-8");
                    formBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(61, LoginResource.Password);
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(62, "\n                    ");

                    // Password field built like the username field, with an adornment button added
                    // that toggles visibility.
                    formBuilder.OpenComponent<MudTextField<string>>(63);
                    formBuilder.AddComponentParameter(64, "Variant", Variant.Outlined);
                    formBuilder.AddComponentParameter(65, "Margin", Margin.Dense);
                    formBuilder.AddComponentParameter(66, "Required", true);
                    formBuilder.AddComponentParameter(67, "Class", "login__password-input");
                    formBuilder.AddComponentParameter(68, "RequiredError", LoginResource.PasswordIsRequired);
                    formBuilder.AddComponentParameter(69, "For", (Expression<Func<string>>)(() => Model.Password));
                    // Switches between masked and plain input according to the state
                    // OnAdornmentClick last set.
                    formBuilder.AddComponentParameter(70, "InputType", _passwordInput);
                    formBuilder.AddComponentParameter(71, "Adornment", Adornment.End);
                    formBuilder.AddComponentParameter(72, "AdornmentIcon", _passwordInputIcon);
                    // Clicking the end adornment calls OnAdornmentClick, and the EventCallback
                    // re-renders with the new input type and icon.
                    formBuilder.AddComponentParameter(73, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
                    // Adds a name attribute and a valueless data-private attribute to the rendered
                    // input element.
                    formBuilder.AddComponentParameter(74, "UserAttributes", new Dictionary<string, object> { { "name", "password" }, { "data-private", "" } });
                    formBuilder.AddComponentParameter(75, "Value", Model.Password);
                    // Stores the password in Model as typed; it stays there after failed attempts
                    // because Model is never cleared.
                    formBuilder.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        Model.Password = value;
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(77, "\n\n                    ");

                    formBuilder.OpenComponent<MudText>(78);
                    formBuilder.AddComponentParameter(79, "Class", "my-4");
                    formBuilder.AddAttribute(80, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.OpenComponent<MudLink>(81);
                        textBuilder.AddComponentParameter(82, "Href", "password/forgot");
                        // The link is rendered in its disabled state, pointing at
                        // "password/forgot".
                        textBuilder.AddComponentParameter(83, "Disabled", true);
                        textBuilder.AddComponentParameter(84, "Class", "login__forgot-password-link");
                        textBuilder.AddAttribute(85, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            linkBuilder.AddContent(86, LoginResource.ForgotPassword);
                        }));
                        textBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(87, "\n\n                    ");

                    formBuilder.OpenComponent<MudButton>(88);
                    formBuilder.AddComponentParameter(89, "Variant", Variant.Filled);
                    formBuilder.AddComponentParameter(90, "DropShadow", false);
                    // Submit type makes this button submit the surrounding EditForm, which runs
                    // validation before ExecuteLogin.
                    formBuilder.AddComponentParameter(91, "ButtonType", ButtonType.Submit);
                    formBuilder.AddComponentParameter(92, "Color", Color.Primary);
                    formBuilder.AddComponentParameter(93, "FullWidth", true);
                    formBuilder.AddComponentParameter(94, "Size", Size.Large);
                    formBuilder.AddComponentParameter(95, "Class", "platform-btn my-4 login__submit-btn");
                    formBuilder.AddAttribute(96, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(97, LoginResource.Login);
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.AddMarkupContent(98, "\n\n                    ");

                    // No ButtonType is set, so MudButton's default plain button type applies and
                    // the click does not submit the form; OnClick alone leads to the QR code login
                    // page.
                    formBuilder.OpenComponent<MudButton>(99);
                    formBuilder.AddComponentParameter(100, "Variant", Variant.Outlined);
                    formBuilder.AddComponentParameter(101, "DropShadow", false);
                    formBuilder.AddComponentParameter(102, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLoginWithQrCodeClick));
                    formBuilder.AddComponentParameter(103, "Color", Color.Default);
                    formBuilder.AddComponentParameter(104, "FullWidth", true);
                    formBuilder.AddComponentParameter(105, "Size", Size.Large);
                    formBuilder.AddComponentParameter(106, "Class", "platform-btn qr-Code__submit-btn");
                    formBuilder.AddAttribute(107, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(108, LoginResource.LoginByQrCode);
                    }));
                    formBuilder.CloseComponent();
                }));
                paperBuilder.CloseComponent();
            }));
            wrapperBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
