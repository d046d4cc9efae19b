/*
 * Builds the forgot-password page by hand as a Blazor render tree: a page title, then a
 * LoadingWrapper whose content is a ContentsWrapper holding a MudForm. OnInitialized sets the
 * loading flags before the first render, and BuildRenderTree hands them, together with the shared
 * Error instance, to LoadingWrapper. BuildContentWrapper and BuildForm are passed along as
 * RenderFragment delegates, so they run only when the wrapping components render them. The form
 * shows an explanatory text, an optional error alert, one required email field and two buttons,
 * each of which only navigates to another route.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Pages;

/// <summary>
/// The route resolves through the ROUTE constant to "password/forgot".
/// </summary>
[Route(ROUTE)]
public class ForgetPassword : ComponentBase
{
    #region Fields
    private const string ROUTE = "password/forgot";
    /// <summary>
    /// LoadingWrapper and BuildForm read this same instance; being readonly, the reference stays
    /// fixed across renders and only its contents can vary.
    /// </summary>
    private readonly Error _error = new Error();
    private bool _isContentLoaded;
    private bool _hasError;
    #endregion

    #region Injected Properties

    [Inject] protected NavigationManager NavigationManager { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Runs before the first render, so BuildRenderTree already passes IsLoaded true and HasError
    /// false to LoadingWrapper.
    /// </summary>
    protected override void OnInitialized()
    {
        _isContentLoaded = true;
        _hasError = false;
    }

    /// <summary>
    /// Sequence numbers are fixed literals. Blazor's diff matches frames by these numbers across
    /// renders, so each must stay constant and unique, and new frames should take numbers that keep
    /// source order increasing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, ResetPasswordResource.ForgetPassword)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n    ");
        builder.OpenComponent<LoadingWrapper>(4);
        builder.AddComponentParameter(5, "IsLoaded", _isContentLoaded);
        builder.AddComponentParameter(6, "HasError", _hasError);
        builder.AddComponentParameter(7, "Error", _error);
        // The method group converts to a RenderFragment, so LoadingWrapper decides whether and
        // when the form content is built.
        builder.AddAttribute(8, "ContentWrapper", (RenderFragment)BuildContentWrapper);
        builder.CloseComponent();
    }

    private void BuildContentWrapper(RenderTreeBuilder wrapper)
    {
        wrapper.OpenComponent<ContentsWrapper>(9);
        wrapper.AddComponentParameter(10, "Title", ResetPasswordResource.ResetYourPassword);
        wrapper.AddComponentParameter(11, "Class", "forget-password");
        // A nested lambda wraps the form in a MudForm, and BuildForm supplies that form's
        // children.
        wrapper.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudForm>(13);
            content.AddAttribute(14, "ChildContent", (RenderFragment)BuildForm);
            content.CloseComponent();
        }));
        wrapper.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder form)
    {
        form.OpenComponent<MudText>(15);
        form.AddComponentParameter(16, "Class", "mt-4 mb-6");
        form.AddComponentParameter(17, "Color", Color.Tertiary);
        form.AddAttribute(18, "ChildContent", (RenderFragment)(text => text.AddContent(19, ResetPasswordResource.WeWillEmailYou)));
        form.CloseComponent();

        // The alert appears only when Message has non-whitespace text. For null, empty or blank
        // messages, frames 20 to 24 are skipped, which the diff handles because the remaining
        // numbers stay unique.
        if (!string.IsNullOrWhiteSpace(_error.Message))
        {
            form.OpenComponent<MudAlert>(20);
            form.AddComponentParameter(21, "Class", "forget-password__error");
            form.AddComponentParameter(22, "Severity", Severity.Error);
            form.AddAttribute(23, "ChildContent", (RenderFragment)(alert => alert.AddContent(24, _error.Message)));
            form.CloseComponent();
        }

        form.OpenComponent<MudText>(25);
        form.AddComponentParameter(26, "Color", Color.Tertiary);
        form.AddComponentParameter(27, "Class", "mt-8");
        form.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, ResetPasswordResource.EmailOrGpn)));
        form.CloseComponent();
        form.AddMarkupContent(30, "\n                    ");

        form.OpenComponent<MudTextField<string>>(31);
        form.AddComponentParameter(32, "Required", true);
        form.AddComponentParameter(33, "Margin", Margin.Dense);
        form.AddComponentParameter(34, "Variant", Variant.Outlined);
        form.AddComponentParameter(35, "RequiredError", ResetPasswordResource.EmailIsRequired);
        // UserAttributes passes name="email" through to the rendered input element.
        form.AddComponentParameter(36, "UserAttributes", new Dictionary<string, object> { { "name", "email" } });
        form.CloseComponent();
        form.AddMarkupContent(37, "\n\n                    ");

        form.OpenElement(38, "div");
        form.AddAttribute(39, "class", "d-flex align-center justify-content-center mt-8 gap-4");

        form.OpenComponent<MudButton>(40);
        form.AddComponentParameter(41, "Variant", Variant.Filled);
        form.AddComponentParameter(42, "DropShadow", false);
        form.AddComponentParameter(43, "ButtonType", ButtonType.Submit);
        form.AddComponentParameter(44, "Color", Color.Default);
        form.AddComponentParameter(45, "FullWidth", true);
        form.AddComponentParameter(46, "Size", Size.Large);
        // "login" is relative, so NavigateTo resolves it against the app's base URI.
        form.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("login")));
        form.AddComponentParameter(48, "Class", "forget-password__return-btn");
        form.AddAttribute(49, "ChildContent", (RenderFragment)(button => button.AddContent(50, ResetPasswordResource.ReturnToLogin)));
        form.CloseComponent();
        form.AddMarkupContent(51, "\n                        ");

        form.OpenComponent<MudButton>(52);
        form.AddComponentParameter(53, "Variant", Variant.Filled);
        form.AddComponentParameter(54, "DropShadow", false);
        form.AddComponentParameter(55, "Color", Color.Primary);
        form.AddComponentParameter(56, "FullWidth", true);
        form.AddComponentParameter(57, "Size", Size.Large);
        form.AddComponentParameter(58, "Class", "forget-password__submit-btn");
        // The handler navigates to "password/reset" and carries no value from the form with it.
        form.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("password/reset")));
        form.AddAttribute(60, "ChildContent", (RenderFragment)(button => button.AddContent(61, ResetPasswordResource.ResetPassword)));
        form.CloseComponent();

        // Closes the flex div that lays out both buttons side by side.
        form.CloseElement();
    }
    #endregion
}
