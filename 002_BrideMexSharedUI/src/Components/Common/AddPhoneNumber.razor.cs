/*
 * A Blazor card collects one phone number and passes it to a parent-supplied async delegate.
 * BuildRenderTree builds a MudCard whose header holds a back button and the title, and whose body
 * holds a label, a Phone input, a description and a submit button. Each change in the Phone child
 * goes to OnPhoneNumberChanged, which stores the number and sets the validity flag that later
 * renders read to enable or disable the button. OnSubmitButtonClicked keeps IsSubmitting true
 * while it awaits the delegate, so the button shows a spinner until the call ends.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.SharedUI.Components.Common;

public class AddPhoneNumber<T> : ComponentBase
{
    /// <summary>
    /// Raw SVG path markup, passed as the back button's Icon parameter.
    /// </summary>
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    [Parameter] public string Class { get; set; } = string.Empty;
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string BtnTxt { get; set; } = string.Empty;
    [Parameter] public List<Country> CountryList { get; set; } = new();
    [Parameter] public string DefaultCountryCode { get; set; } = string.Empty;
    [Parameter] public EventCallback<T> BackAction { get; set; }
    [Parameter] public Func<bool>? OtpVerificationBackAction { get; set; }
    [Parameter] public Func<string, Task<ApiResponseBase<OtpResultDto>>?>? AddPhoneNumberAsync { get; set; }

    private string _phoneNumber = string.Empty;
    private bool _isValid;
    private bool IsSubmitting { get; set; }

    protected void OnBackButtonClicked()
    {
        // Called without a value, so the parent's handler receives default(T). The returned task
        // is not awaited here.
        BackAction.InvokeAsync();
    }

    protected void OnPhoneNumberChanged(string phoneNumber)
    {
        _phoneNumber = phoneNumber;
        // Validity means only "not empty": "" gives false and "5" gives true. Any format checks
        // belong to the Phone component. Because the callback targets this component, Blazor
        // re-renders it after each change, which refreshes the button's Disabled state.
        _isValid = !string.IsNullOrEmpty(phoneNumber);
    }

    protected async Task OnSubmitButtonClicked()
    {
        // The button is already disabled when the input is invalid. This check repeats that rule
        // for any other caller of the handler.
        if (!_isValid) return;

        // This is set before the first await. Blazor re-renders when an event handler yields and
        // again when it completes, so the spinner appears during the call and disappears
        // afterwards.
        IsSubmitting = true;
        try
        {
            // If the delegate was not supplied, or it returns a null task, this line throws. The
            // finally block still clears IsSubmitting. The returned response is not inspected
            // here.
            await AddPhoneNumberAsync!(_phoneNumber);
        }
        finally
        {
            IsSubmitting = false;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals at each call site, as Blazor's diffing needs. Each
    /// RenderFragment lambda or method starts its own sequence, so RenderHeader and RenderContent
    /// restart at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        // The caller's classes come first and the rounding class is appended. With an empty Class
        // the result is " rounded-12".
        builder.AddComponentParameter(1, "Class", Class + " rounded-12");
        builder.AddComponentParameter(2, "Elevation", 0);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(4);
            card.AddComponentParameter(5, "Class", "pa-2");
            card.AddAttribute(6, "CardHeaderContent", (RenderFragment)RenderHeader);
            card.CloseComponent();
            card.AddMarkupContent(7, "\n    ");
            card.OpenComponent<MudCardContent>(8);
            card.AddComponentParameter(9, "Class", "pa-2");
            card.AddAttribute(10, "ChildContent", (RenderFragment)RenderContent);
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder header)
    {
        header.OpenComponent<MudGrid>(0);
        header.AddComponentParameter(1, "Class", "d-flex align-center");
        header.AddComponentParameter(2, "Spacing", 0);
        header.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(4);
            grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudIconButton>(6);
                item.AddComponentParameter(7, "Icon", BackIcon);
                item.AddComponentParameter(8, "Class", "add-phone-number__back-btn color-neutral--800 mr-3");
                // The factory binds the handler to this component, so Blazor re-renders it after
                // the click.
                item.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
                item.AddComponentParameter(10, "Size", Size.Small);
                item.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(11, "\n                ");
            grid.OpenComponent<MudItem>(12);
            grid.AddAttribute(13, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(14);
                item.AddComponentParameter(15, "Class", "typo__400--20 color-neutral--600 add-phone-number__title");
                item.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Title)));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        header.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder content)
    {
        content.OpenComponent<MudText>(0);
        content.AddComponentParameter(1, "Class", "color-neutral--700 typo__400--14 mb-2 add-phone-number__label");
        content.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(3, Label)));
        content.CloseComponent();
        content.AddMarkupContent(4, "\n        \n        ");

        content.OpenComponent<Phone>(5);
        content.AddComponentParameter(6, "AllCountries", CountryList);
        content.AddComponentParameter(7, "Name", "linked-phones");
        content.AddComponentParameter(8, "PhoneNumberChangedEvent", EventCallback.Factory.Create<string>(this, OnPhoneNumberChanged));
        content.CloseComponent();
        content.AddMarkupContent(9, "\n\n        ");

        content.OpenComponent<MudText>(10);
        content.AddComponentParameter(11, "Class", "color-neutral--500 typo__400--12 mb-2 mt-4 add-phone-number__description");
        content.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Description)));
        content.CloseComponent();
        content.AddMarkupContent(14, "\n\n        ");

        content.OpenComponent<MudButton>(15);
        content.AddComponentParameter(16, "Variant", Variant.Filled);
        content.AddComponentParameter(17, "Color", Color.Primary);
        content.AddComponentParameter(18, "FullWidth", true);
        content.AddComponentParameter(19, "DropShadow", false);
        // This is re-evaluated on every render, so it follows the latest value from
        // OnPhoneNumberChanged.
        content.AddComponentParameter(20, "Disabled", !_isValid);
        content.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmitButtonClicked));
        content.AddComponentParameter(22, "Class", "platform-btn mt-6 add-phone-number__button--submit rounded-lg d-flex align-center");
        content.AddAttribute(23, "ChildContent", (RenderFragment)RenderSubmitContent);
        content.CloseComponent();
    }

    private void RenderSubmitContent(RenderTreeBuilder button)
    {
        // The spinner is added only while a submission is pending. The text frame keeps sequence
        // numbers 5 to 7 either way, so the diff can match it across both states.
        if (IsSubmitting)
        {
            button.OpenComponent<MudProgressCircular>(0);
            button.AddComponentParameter(1, "Color", Color.Default);
            button.AddComponentParameter(2, "Indeterminate", true);
            button.AddComponentParameter(3, "Size", Size.Small);
            button.AddComponentParameter(4, "Class", "add-phone-number__submit-spinner mr-2");
            button.CloseComponent();
        }

        button.OpenComponent<MudText>(5);
        button.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, BtnTxt)));
        button.CloseComponent();
    }
}
