/*
 * Renders the password reset page as a hand-built Blazor render tree: a page title, then a
 * LoadingWrapper whose content holds a MudForm with a prompt, an optional error alert, two
 * password text fields and a submit button. BuildRenderTree nests RenderForm, RenderFormContent
 * and RenderPasswordField as render fragments, and each numbers its own frames from zero. Both
 * fields share one visibility state: OnAdornmentClick flips _isShow, the input type and the
 * adornment icon markup, and both fields read those values on the next render. OnInitialized marks
 * the content loaded and error-free before the first render.
 */
#region

using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components;
using BrideMex.Web.Infrastructure.Resources;

#endregion

namespace BrideMex.SharedUI.Pages;

/// <summary>
/// The route template comes from the private ROUTE constant, which an attribute on the same class
/// is allowed to reference.
/// </summary>
[Route(ROUTE)]
public class ResetPassword : ComponentBase
{
    #region Beginning of ResetPassword

    #region Properties

    private const string ROUTE = "password/reset";
    /// <summary>
    /// Shared by both password fields; it starts masked and is switched between Password and Text
    /// only by OnAdornmentClick.
    /// </summary>
    private InputType _passwordInput = InputType.Password;

    /// <summary>
    /// Passed to LoadingWrapper and read by RenderFormContent; only its Message is inspected here,
    /// and the alert appears only when that message has non-whitespace text.
    /// </summary>
    private readonly Error _error = new();

    /// <summary>
    /// Set true in OnInitialized, so LoadingWrapper receives IsLoaded true on the very first
    /// render.
    /// </summary>
    private bool _isContentLoaded;

    private bool _hasError;

    /// <summary>
    /// Tracks whether the passwords are shown as plain text; false pairs with the masked input type
    /// and the initial icon markup below.
    /// </summary>
    private bool _isShow;

    /// <summary>
    /// Raw SVG markup handed to each field's AdornmentIcon. Its initial value is the same string
    /// OnAdornmentClick assigns when hiding, so the first render and a hide click show the same
    /// icon.
    /// </summary>
    private string _passwordInputIcon =
        @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M16.0788 12.4788L14.9557 11.3558C15.1057 10.5275 14.8695 9.78298 14.2471 9.1221C13.6246 8.4612 12.8608 8.20575 11.9557 8.35575L10.8327 7.2327C11.0583 7.13142 11.2897 7.05546 11.5269 7.00483C11.7641 6.95418 12.0237 6.92885 12.3057 6.92885C13.4403 6.92885 14.4035 7.32468 15.1951 8.11635C15.9868 8.90802 16.3826 9.87115 16.3826 11.0057C16.3826 11.2878 16.3573 11.5506 16.3067 11.7942C16.256 12.0378 16.1801 12.266 16.0788 12.4788ZM19.2596 15.5903L18.1557 14.5557C18.7891 14.0724 19.3516 13.5432 19.8432 12.9682C20.3349 12.3932 20.7557 11.7391 21.1057 11.0057C20.2724 9.32242 19.0766 7.98492 17.5182 6.99325C15.9599 6.00158 14.2224 5.50575 12.3057 5.50575C11.8224 5.50575 11.3474 5.53908 10.8807 5.60575C10.4141 5.67242 9.95573 5.77242 9.50573 5.90575L8.34037 4.7404C8.97242 4.48912 9.61793 4.30386 10.2769 4.18462C10.9359 4.06539 11.6121 4.00578 12.3057 4.00578C14.5288 4.00578 16.5519 4.59487 18.3749 5.77307C20.198 6.95127 21.5717 8.49422 22.4961 10.4019C22.5397 10.4788 22.5698 10.5702 22.5865 10.6759C22.6031 10.7817 22.6115 10.8916 22.6115 11.0057C22.6115 11.1198 22.6006 11.2298 22.5788 11.3356C22.557 11.4413 22.5294 11.5327 22.4961 11.6096C22.1256 12.3891 21.6688 13.1131 21.1259 13.7817C20.5829 14.4503 19.9608 15.0532 19.2596 15.5903ZM19.5403 20.848L16.0211 17.3595C15.5083 17.5493 14.94 17.7044 14.3163 17.825C13.6926 17.9455 13.0224 18.0057 12.3057 18.0057C10.0698 18.0057 8.04517 17.4166 6.2317 16.2384C4.41825 15.0602 3.04614 13.5173 2.11537 11.6096C2.07179 11.5327 2.04167 11.4413 2.025 11.3356C2.00833 11.2298 2 11.1198 2 11.0057C2 10.8916 2.00833 10.7843 2.025 10.6837C2.04167 10.583 2.07179 10.4942 2.11537 10.4173C2.49102 9.64807 2.94616 8.93717 3.48077 8.2846C4.01539 7.63203 4.59039 7.05191 5.20577 6.54422L2.94807 4.27112C2.80961 4.13266 2.73877 3.96119 2.73557 3.75672C2.73237 3.55224 2.80833 3.37243 2.96345 3.2173C3.10832 3.07243 3.28396 3 3.49037 3C3.69677 3 3.87241 3.07243 4.01728 3.2173L20.5942 19.7942C20.7326 19.9327 20.806 20.1041 20.8144 20.3086C20.8227 20.5131 20.7493 20.6929 20.5942 20.848C20.4493 20.9929 20.2737 21.0653 20.0673 21.0653C19.8609 21.0653 19.6852 20.9929 19.5403 20.848ZM6.2596 7.59803C5.7314 8.01854 5.21762 8.524 4.71825 9.1144C4.21888 9.70478 3.81471 10.3352 3.50572 11.0057C4.33906 12.6891 5.53489 14.0266 7.09323 15.0182C8.65156 16.0099 10.3891 16.5057 12.3057 16.5057C12.7609 16.5057 13.2141 16.4673 13.6654 16.3903C14.1167 16.3134 14.4994 16.234 14.8135 16.1519L13.548 14.8557C13.3775 14.9249 13.1801 14.9801 12.9557 15.0211C12.7314 15.0621 12.5147 15.0826 12.3057 15.0826C11.1711 15.0826 10.208 14.6868 9.41633 13.8951C8.62466 13.1035 8.22883 12.1403 8.22883 11.0057C8.22883 10.8032 8.24934 10.5913 8.29037 10.3702C8.33141 10.149 8.38653 9.94676 8.45575 9.76342L6.2596 7.59803Z"" />
    </svg>";

    #endregion

    #region Functions

    /// <summary>
    /// Click handler wired to the adornment of both fields. The callback is created with this
    /// component as its receiver, so Blazor re-renders the component after it runs. Both fields
    /// then pick up the new input type and icon together, which means clicking either field reveals
    /// or masks both.
    /// </summary>
    private void OnAdornmentClick()
    {
        if (_isShow)
        {
            // Hide branch: restores the icon markup from the field initializer and masks the input
            // again.
            _isShow = false;
            _passwordInputIcon =
                @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M16.0788 12.4788L14.9557 11.3558C15.1057 10.5275 14.8695 9.78298 14.2471 9.1221C13.6246 8.4612 12.8608 8.20575 11.9557 8.35575L10.8327 7.2327C11.0583 7.13142 11.2897 7.05546 11.5269 7.00483C11.7641 6.95418 12.0237 6.92885 12.3057 6.92885C13.4403 6.92885 14.4035 7.32468 15.1951 8.11635C15.9868 8.90802 16.3826 9.87115 16.3826 11.0057C16.3826 11.2878 16.3573 11.5506 16.3067 11.7942C16.256 12.0378 16.1801 12.266 16.0788 12.4788ZM19.2596 15.5903L18.1557 14.5557C18.7891 14.0724 19.3516 13.5432 19.8432 12.9682C20.3349 12.3932 20.7557 11.7391 21.1057 11.0057C20.2724 9.32242 19.0766 7.98492 17.5182 6.99325C15.9599 6.00158 14.2224 5.50575 12.3057 5.50575C11.8224 5.50575 11.3474 5.53908 10.8807 5.60575C10.4141 5.67242 9.95573 5.77242 9.50573 5.90575L8.34037 4.7404C8.97242 4.48912 9.61793 4.30386 10.2769 4.18462C10.9359 4.06539 11.6121 4.00578 12.3057 4.00578C14.5288 4.00578 16.5519 4.59487 18.3749 5.77307C20.198 6.95127 21.5717 8.49422 22.4961 10.4019C22.5397 10.4788 22.5698 10.5702 22.5865 10.6759C22.6031 10.7817 22.6115 10.8916 22.6115 11.0057C22.6115 11.1198 22.6006 11.2298 22.5788 11.3356C22.557 11.4413 22.5294 11.5327 22.4961 11.6096C22.1256 12.3891 21.6688 13.1131 21.1259 13.7817C20.5829 14.4503 19.9608 15.0532 19.2596 15.5903ZM19.5403 20.848L16.0211 17.3595C15.5083 17.5493 14.94 17.7044 14.3163 17.825C13.6926 17.9455 13.0224 18.0057 12.3057 18.0057C10.0698 18.0057 8.04517 17.4166 6.2317 16.2384C4.41825 15.0602 3.04614 13.5173 2.11537 11.6096C2.07179 11.5327 2.04167 11.4413 2.025 11.3356C2.00833 11.2298 2 11.1198 2 11.0057C2 10.8916 2.00833 10.7843 2.025 10.6837C2.04167 10.583 2.07179 10.4942 2.11537 10.4173C2.49102 9.64807 2.94616 8.93717 3.48077 8.2846C4.01539 7.63203 4.59039 7.05191 5.20577 6.54422L2.94807 4.27112C2.80961 4.13266 2.73877 3.96119 2.73557 3.75672C2.73237 3.55224 2.80833 3.37243 2.96345 3.2173C3.10832 3.07243 3.28396 3 3.49037 3C3.69677 3 3.87241 3.07243 4.01728 3.2173L20.5942 19.7942C20.7326 19.9327 20.806 20.1041 20.8144 20.3086C20.8227 20.5131 20.7493 20.6929 20.5942 20.848C20.4493 20.9929 20.2737 21.0653 20.0673 21.0653C19.8609 21.0653 19.6852 20.9929 19.5403 20.848ZM6.2596 7.59803C5.7314 8.01854 5.21762 8.524 4.71825 9.1144C4.21888 9.70478 3.81471 10.3352 3.50572 11.0057C4.33906 12.6891 5.53489 14.0266 7.09323 15.0182C8.65156 16.0099 10.3891 16.5057 12.3057 16.5057C12.7609 16.5057 13.2141 16.4673 13.6654 16.3903C14.1167 16.3134 14.4994 16.234 14.8135 16.1519L13.548 14.8557C13.3775 14.9249 13.1801 14.9801 12.9557 15.0211C12.7314 15.0621 12.5147 15.0826 12.3057 15.0826C11.1711 15.0826 10.208 14.6868 9.41633 13.8951C8.62466 13.1035 8.22883 12.1403 8.22883 11.0057C8.22883 10.8032 8.24934 10.5913 8.29037 10.3702C8.33141 10.149 8.38653 9.94676 8.45575 9.76342L6.2596 7.59803Z"" />
    </svg>";

            _passwordInput = InputType.Password;
        }
        else
        {
            // Show branch: swaps in the other icon markup and switches the input to plain text.
            _isShow = true;
            _passwordInputIcon =
                @"<svg style=""width:24px;height:24px"" viewBox=""0 0 24 24"">
    <path fill=""currentColor"" d=""M12.308 16.0769C13.4411 16.0769 14.4035 15.6803 15.1951 14.8871C15.9868 14.0939 16.3826 13.1308 16.3826 11.9977C16.3826 10.8646 15.986 9.90224 15.1929 9.11058C14.3997 8.31891 13.4366 7.92308 12.3035 7.92308C11.1704 7.92308 10.208 8.31966 9.41633 9.11282C8.62466 9.90601 8.22883 10.8692 8.22883 12.0023C8.22883 13.1353 8.62541 14.0977 9.41858 14.8894C10.2118 15.681 11.1749 16.0769 12.308 16.0769ZM12.3057 14.7C11.5557 14.7 10.9182 14.4375 10.3932 13.9125C9.86823 13.3875 9.60573 12.75 9.60573 12C9.60573 11.25 9.86823 10.6125 10.3932 10.0875C10.9182 9.56247 11.5557 9.29997 12.3057 9.29997C13.0557 9.29997 13.6932 9.56247 14.2182 10.0875C14.7432 10.6125 15.0057 11.25 15.0057 12C15.0057 12.75 14.7432 13.3875 14.2182 13.9125C13.6932 14.4375 13.0557 14.7 12.3057 14.7ZM12.3057 19C10.1173 19 8.11119 18.4243 6.28748 17.273C4.46378 16.1217 3.07307 14.5653 2.11537 12.6038C2.07179 12.5269 2.04167 12.4353 2.025 12.3291C2.00833 12.223 2 12.1132 2 12C2 11.8867 2.00833 11.777 2.025 11.6708C2.04167 11.5646 2.07179 11.4731 2.11537 11.3961C3.07307 9.43461 4.46378 7.87821 6.28748 6.72692C8.11119 5.57564 10.1173 5 12.3057 5C14.4942 5 16.5003 5.57564 18.324 6.72692C20.1477 7.87821 21.5384 9.43461 22.4961 11.3961C22.5397 11.4731 22.5698 11.5646 22.5865 11.6708C22.6031 11.777 22.6115 11.8867 22.6115 12C22.6115 12.1132 22.6031 12.223 22.5865 12.3291C22.5698 12.4353 22.5397 12.5269 22.4961 12.6038C21.5384 14.5653 20.1477 16.1217 18.324 17.273C16.5003 18.4243 14.4942 19 12.3057 19ZM12.3057 17.5C14.1891 17.5 15.9182 17.0041 17.4932 16.0125C19.0682 15.0208 20.2724 13.6833 21.1057 12C20.2724 10.3166 19.0682 8.97914 17.4932 7.98747C15.9182 6.99581 14.1891 6.49997 12.3057 6.49997C10.4224 6.49997 8.69323 6.99581 7.11823 7.98747C5.54323 8.97914 4.33906 10.3166 3.50572 12C4.33906 13.6833 5.54323 15.0208 7.11823 16.0125C8.69323 17.0041 10.4224 17.5 12.3057 17.5Z"" />
    </svg>";

            _passwordInput = InputType.Text;
        }
    }

    #endregion

    #region OnInitialized

    protected override void OnInitialized()
    {
        // Set synchronously with no awaited work, so no loading phase is ever rendered.
        _isContentLoaded = true;

        _hasError = false;
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Each RenderTreeBuilder, including the ones passed into the lambdas, has its own sequence
    /// numbers. They must stay constant literals per source position so that Blazor's diff can
    /// match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // ChildContent expects a RenderFragment; the lambda writes the localized title text into
        // the PageTitle's content.
        builder.AddAttribute(1, "ChildContent",
            (RenderFragment)(title => title.AddContent(2, ResetPasswordResource.ResetPassword)));
        builder.CloseComponent();

        builder.OpenComponent<LoadingWrapper>(3);
        builder.AddAttribute(4, "IsLoaded", _isContentLoaded);
        builder.AddAttribute(5, "HasError", _hasError);
        builder.AddAttribute(6, "Error", _error);
        // The inner content is passed as a fragment, so ContentsWrapper and the form are built
        // only when LoadingWrapper renders this parameter.
        builder.AddAttribute(7, "ContentWrapper", (RenderFragment)(content =>
        {
            content.OpenComponent<ContentsWrapper>(8);
            content.AddAttribute(9, "Title", ResetPasswordResource.ResetYourPassword);
            content.AddAttribute(10, "Class", "reset-password");
            // The method group converts to a RenderFragment; RenderForm receives the
            // ContentsWrapper's builder and starts numbering from zero again.
            content.AddAttribute(11, "ChildContent", (RenderFragment)RenderForm);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudForm>(0);
        // One more fragment level, so that RenderFormContent builds the children of the form.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderFormContent);
        builder.CloseComponent();
    }

    private void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Class", "mt-4 mb-6");
        builder.AddAttribute(2, "Color", Color.Tertiary);
        builder.AddAttribute(3, "ChildContent",
            (RenderFragment)(text => text.AddContent(4, ResetPasswordResource.EnterYourNewPassword)));
        builder.CloseComponent();

        // Frames 5 to 9 exist only when the message is non-blank. Because this conditional block
        // uses fixed sequence numbers, the diff can add or remove the alert without disturbing the
        // fields that follow it.
        if (!string.IsNullOrWhiteSpace(_error.Message))
        {
            builder.OpenComponent<MudAlert>(5);
            builder.AddAttribute(6, "Class", "reset-password__error");
            builder.AddAttribute(7, "Severity", Severity.Error);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(alert => alert.AddContent(9, _error.Message)));
            builder.CloseComponent();
        }

        // Each field call gets a distinct outer sequence, 10 and 11. RenderPasswordField wraps its
        // frames in a region under that number, so the inner numbers 0 to 15, which repeat across
        // the two calls, do not clash.
        RenderPasswordField(builder, 10, ResetPasswordResource.NewPassword, "reset-password__pass-input",
            ResetPasswordResource.NewPasswordIsRequired, "password");

        RenderPasswordField(builder, 11, ResetPasswordResource.ConfirmNewPassword, "reset-password__confirm-input",
            ResetPasswordResource.ConfirmPasswordIsRequired, "confirm");

        // The button uses numbers 12 to 21, which follow the sequences 10 and 11 taken by the two
        // regions.
        builder.OpenComponent<MudButton>(12);
        builder.AddAttribute(13, "Variant", Variant.Filled);
        builder.AddAttribute(14, "Disabled", true);
        builder.AddAttribute(15, "ButtonType", ButtonType.Submit);
        builder.AddAttribute(16, "Color", Color.Primary);
        builder.AddAttribute(17, "FullWidth", true);
        builder.AddAttribute(18, "Size", Size.Large);
        builder.AddAttribute(19, "Class", "mt-8 reset-password__submit-btn");
        builder.AddAttribute(20, "ChildContent",
            (RenderFragment)(button => button.AddContent(21, ResetPasswordResource.SubmitResetPassword)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a label and a MudTextField for one password input. The sequence argument becomes the
    /// region's number in the caller's builder. The label, CSS class, required message and name
    /// differ per field, while the input type and icon come from the shared state.
    /// </summary>
    private void RenderPasswordField(RenderTreeBuilder builder, int sequence, string label, string cssClass,
        string requiredError, string name)
    {
        // Opening a region starts a fresh sequence space, so the inner numbers restart at 0 on
        // each call.
        builder.OpenRegion(sequence);

        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Color", Color.Tertiary);
        builder.AddAttribute(2, "Class", "mt-8");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, label)));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(5);
        builder.AddAttribute(6, "Variant", Variant.Outlined);
        builder.AddAttribute(7, "Required", true);
        builder.AddAttribute(8, "Margin", Margin.Dense);
        builder.AddAttribute(9, "Class", cssClass);
        // Read from the shared field, so both inputs change type together once OnAdornmentClick
        // runs.
        builder.AddAttribute(10, "InputType", _passwordInput);
        builder.AddAttribute(11, "Adornment", Adornment.End);
        builder.AddAttribute(12, "AdornmentIcon", _passwordInputIcon);
        // Creating the callback with this as receiver makes the click also trigger this
        // component's re-render.
        builder.AddAttribute(13, "OnAdornmentClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
        builder.AddAttribute(14, "RequiredError", requiredError);
        // Extra attributes are passed through to the field; here each input gets a name of
        // "password" or "confirm", so the two fields are distinguishable in the markup.
        builder.AddAttribute(15, "UserAttributes", new Dictionary<string, object> { { "name", name } });
        builder.CloseComponent();

        // Must pair with the OpenRegion above so that the builder's frame nesting stays balanced
        // for the caller's following frames.
        builder.CloseRegion();
    }

    #endregion

    #endregion
}
