/*
 * Collects a business user's first and last name, email, mobile and extension number in a
 * MudBlazor dialog, then adds or updates that user through delegates the caller supplies. An empty
 * Guid in Extension.Id picks the add path; any other Id picks the update path. On initialization
 * it reads Fluxor state for two things: it locks the email and phone inputs when the entry is the
 * business owner's own extension, and it fills in a default extension range. That range string
 * drives both the extension field's validation and IsValid. On success the dialog closes and
 * returns the edited ExtensionDto; on a failed response it stays open and shows the returned error
 * in an alert.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Extensions;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Business;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Common.Alert;
using Fluxor;

namespace BrideMex.SharedUI.Components.Business.Steps.InviteUser;

public class InviteUserDialog : ComponentBase
{
    [Parameter]
    public string BtnTitle { get; set; }
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }
    [Parameter]
    public ExtensionDto Extension { get; set; } = new ExtensionDto();
    [Parameter]
    public Guid BusinessId { get; set; }
    [Parameter]
    public Func<ExtensionDto, Task<ApiResponseBase<Guid>>> AddBusinessUsers { get; set; }
    [Parameter]
    public Func<ExtensionDto, Task<ApiResponseBase<object>>> UpdateBusinessUsers { get; set; }
    [Inject] private ILogger<InviteUserDialog> Logger { get; set; }
    [Inject] private IState<ProfileState> ProfileState { get; set; }
    [Inject] private IState<BusinessInfoState> BusinessInfoState { get; set; }
    /// <summary>
    /// Must be in a form StringUtil.ExtractExtensionRange can parse into start and end. If empty at
    /// initialization it is built from the profile state, and it is also shown as the extension
    /// field's placeholder.
    /// </summary>
    [Parameter]
    public string ExtensionRange { get; set; } = String.Empty;
    private MudForm Form { get; set; }
    /// <summary>
    /// Submit checks this as well as the form's own errors. It needs all four text values
    /// non-empty, an extension present, and CheckExtensionRange reporting no message.
    /// </summary>
    protected bool IsValid => !Extension.FirstName.IsNullOrEmpty()
                        && !Extension.LastName.IsNullOrEmpty()
                        && !Extension.Email.IsNullOrEmpty()
                        && !Extension.Mobile.IsNullOrEmpty()
                        && Extension.Extension.HasValue
                        && CheckExtensionRange(Extension.Extension).IsNullOrEmpty();
    /// <summary>
    /// Two-way bound to MudForm's IsValid. Together with a non-empty Mobile, it decides whether the
    /// submit button is enabled.
    /// </summary>
    protected bool Success { get; set; }
    private bool IsSubmitting { get; set; } = false;
    /// <summary>
    /// True only when editing the owner's extension. It disables the email text field and the phone
    /// component.
    /// </summary>
    private bool IsDisable { get; set; } = false;
    private string[] Errors { get; set; } = Array.Empty<string>();
    private List<Country> CountryList { get; set; } = new List<Country>();
    /// <summary>
    /// The alert below the form is shown only while Error.Code is nonzero. It is replaced only by a
    /// failed add or update result.
    /// </summary>
    private Error Error { get; set; } = new Error();

    protected override void OnParametersSet()
    {
        // Reloaded on every parameter set and passed to the phone component as its country list.
        CountryList = CountryUtil.GetAll();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Both conditions are needed. A blank new entry whose extension happens to equal the
        // owner's extension has no email yet, so it stays editable.
        if (!Extension.Email.IsNullOrEmpty() && Extension.Extension == BusinessInfoState.Value.SubdomainInfo.BusinessOwnerExtension)
        {
            IsDisable = true;
            StateHasChanged();
        }

        if (ExtensionRange.IsNullOrEmpty())
        {
            // For example, ExtensionFrom 100 and ExtensionTo 199 give "100 ~ 199". If BusinessInfo
            // is null, both parts interpolate as empty and the result is " ~ ".
            ExtensionRange = $"{ProfileState.Value.BusinessInfo?.ExtensionFrom} ~ {ProfileState.Value.BusinessInfo?.ExtensionTo}";
            StateHasChanged();
        }
    }

    protected async Task OnSubmitClick()
    {
        // Turns on the spinner inside the submit button. It is cleared after the try block
        // whatever the outcome, because the catch does not rethrow.
        IsSubmitting = true;
        // Form is the captured MudForm reference, assigned during rendering, so the form must have
        // rendered before this runs.
        if (Form.Errors.Length == 0 && IsValid)
        {
            // Recorded before Id is overwritten below, so the catch block still knows this was an
            // add.
            var isNew = Extension.Id == Guid.Empty;
            try
            {
                if (Extension.Id == Guid.Empty)
                {
                    // The add delegate receives the business id through Id. On a failed result it
                    // is put back to Guid.Empty so the next submit takes the add path again.
                    Extension.Id = BusinessId;
                    var result = await AddBusinessUsers.Invoke(Extension);

                    if (result.Success)
                    {
                        // The new user's Id is set before closing, so the caller gets a DTO with
                        // its real identifier.
                        Extension.Id = result.Data;
                        MudDialog.Close(DialogResult.Ok(Extension));
                    }
                    else
                    {
                        Extension.Id = Guid.Empty;
                        Error = result.Error;
                    }
                }
                else
                {
                    // Any non-empty Id is treated as an existing user and sent unchanged to the
                    // update delegate.
                    var result = await UpdateBusinessUsers.Invoke(Extension);
                    if (result.Success)
                        MudDialog.Close(DialogResult.Ok(Extension));
                    else
                        Error = result.Error;
                }
            }
            catch (Exception ex)
            {
                // If the add call threw, Id still holds BusinessId and is reset. If Id already
                // holds the new user's id from a successful add, it is kept. Exceptions only get
                // logged: Error is not changed, so the alert does not show them.
                if (isNew && Extension.Id == BusinessId)
                    Extension.Id = Guid.Empty;
                Logger.LogError(ex, "Error in Invite User dialog");
            }
        }
        IsSubmitting = false;
    }

    protected void AddPhoneNumber(string mobile)
    {
        // Strips spaces the phone component may include. For example, "55 1234 5678" becomes
        // "5512345678".
        Extension.Mobile = mobile.Replace(" ", string.Empty);
    }

    /// <summary>
    /// Returns null when the value is acceptable or when no range is set, otherwise a localized
    /// message built with the range bounds. It serves both as the extension field's validation
    /// function and as the last check inside IsValid.
    /// </summary>
    protected string CheckExtensionRange(uint? extension)
    {
        if (!ExtensionRange.IsNullOrEmpty())
        {
            (uint start, uint end) = StringUtil.ExtractExtensionRange(ExtensionRange);

            // Inclusive on both ends. With "100 ~ 199", both 100 and 199 pass and 250 gets the
            // message. A null extension makes both lifted comparisons false, so it also gets the
            // message while a range exists.
            if (extension >= start && extension <= end)
                return null;

            return string.Format(BusinessOnboardingResource.ExtensionRangeMessage, start, end);
        }
        return null;
    }

    /// <summary>
    /// Builds the markup by hand. The sequence numbers are fixed literals that let the renderer
    /// diff correctly, so new attributes need their own unique, ordered numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Class", "rounded-12");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(3, "div");
            content.AddAttribute(4, "Class", "d-flex flex-column align-center");
            content.OpenComponent<MudPaper>(5);
            content.AddAttribute(6, "Elevation", 0);
            content.AddAttribute(7, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudForm>(8);
                // Success flows into the form and comes back through IsValidChanged, keeping the
                // submit button's enabled state in step with the form's validation.
                paper.AddAttribute(9, "IsValid", Success);
                paper.AddAttribute(10, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => Success = value));
                paper.AddAttribute(11, "Errors", Errors);
                // Errors is mirrored back from the form the same way. Submit reads Form.Errors
                // directly instead.
                paper.AddAttribute(12, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => Errors = value));
                paper.AddAttribute(13, "ChildContent", (RenderFragment)(form =>
                {
                    form.OpenComponent<MudGrid>(14);
                    form.AddAttribute(15, "Spacing", 1);
                    form.AddAttribute(16, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(17);
                        grid.AddAttribute(18, "xs", 6);
                        grid.AddAttribute(19, "Class", "mb-4");
                        grid.AddAttribute(20, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(21);
                            item.AddAttribute(22, "Class", "color-neutral--700 typo__400--14");
                            item.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, BusinessOnboardingResource.FirstName)));
                            item.CloseComponent();
                            item.OpenComponent<MudTextField<string>>(25);
                            item.AddAttribute(26, "Class", "mt-2");
                            item.AddAttribute(27, "Variant", Variant.Outlined);
                            item.AddAttribute(28, "Margin", Margin.Dense);
                            item.AddAttribute(29, "Placeholder", BusinessOnboardingResource.EnterFirstName);
                            item.AddAttribute(30, "FullWidth", true);
                            item.AddAttribute(31, "Immediate", true);
                            item.AddAttribute(32, "Required", true);
                            item.AddAttribute(33, "RequiredError", "Firstname is required!");
                            item.AddAttribute(34, "Value", Extension.FirstName);
                            item.AddAttribute(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Extension.FirstName = value));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(36);
                        grid.AddAttribute(37, "xs", 6);
                        grid.AddAttribute(38, "Class", "mb-4");
                        grid.AddAttribute(39, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(40);
                            item.AddAttribute(41, "Class", "color-neutral--700 typo__400--14");
                            item.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, BusinessOnboardingResource.LastName)));
                            item.CloseComponent();
                            item.OpenComponent<MudTextField<string>>(44);
                            item.AddAttribute(45, "Class", "mt-2");
                            item.AddAttribute(46, "Variant", Variant.Outlined);
                            item.AddAttribute(47, "Margin", Margin.Dense);
                            item.AddAttribute(48, "Placeholder", BusinessOnboardingResource.EnterLastName);
                            item.AddAttribute(49, "FullWidth", true);
                            item.AddAttribute(50, "Immediate", true);
                            item.AddAttribute(51, "Required", true);
                            item.AddAttribute(52, "RequiredError", "Lastname is required!");
                            item.AddAttribute(53, "Value", Extension.LastName);
                            item.AddAttribute(54, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Extension.LastName = value));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(55);
                        grid.AddAttribute(56, "xs", 12);
                        grid.AddAttribute(57, "Class", "mb-4");
                        grid.AddAttribute(58, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(59);
                            item.AddAttribute(60, "Class", "color-neutral--700 typo__400--14");
                            item.AddAttribute(61, "ChildContent", (RenderFragment)(text => text.AddContent(62, BusinessOnboardingResource.Email)));
                            item.CloseComponent();
                            item.OpenComponent<MudTextField<string>>(63);
                            item.AddAttribute(64, "Class", "mt-2");
                            item.AddAttribute(65, "Disabled", IsDisable);
                            item.AddAttribute(66, "Variant", Variant.Outlined);
                            item.AddAttribute(67, "Margin", Margin.Dense);
                            item.AddAttribute(68, "Placeholder", BusinessOnboardingResource.EmailPlaceHolder);
                            item.AddAttribute(69, "FullWidth", true);
                            item.AddAttribute(70, "Immediate", true);
                            // Email format is checked with the DataAnnotations attribute, using
                            // the localized message for invalid addresses.
                            item.AddAttribute(71, "Validation", new EmailAddressAttribute { ErrorMessage = BusinessOnboardingResource.EmailInvalidMessage });
                            item.AddAttribute(72, "Required", true);
                            item.AddAttribute(73, "RequiredError", "Email is required!");
                            item.AddAttribute(74, "Value", Extension.Email);
                            item.AddAttribute(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Extension.Email = value));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(76);
                        grid.AddAttribute(77, "xs", 12);
                        grid.AddAttribute(78, "Class", "mb-4");
                        grid.AddAttribute(79, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(80);
                            item.AddAttribute(81, "Class", "color-neutral--700 typo__400--14");
                            item.AddAttribute(82, "ChildContent", (RenderFragment)(text => text.AddContent(83, BusinessOnboardingResource.PhoneNumber)));
                            item.CloseComponent();
                            item.OpenComponent<Phone>(84);
                            // The phone component reports changes through AddPhoneNumber rather
                            // than a two-way binding, so Mobile is stored with spaces removed.
                            item.AddAttribute(85, "PhoneNumberChangedEvent", EventCallback.Factory.Create<string>(this, AddPhoneNumber));
                            item.AddAttribute(86, "AllCountries", CountryList);
                            item.AddAttribute(87, "IsDisabled", IsDisable);
                            // Seeds the phone component with the existing mobile when editing.
                            item.AddAttribute(88, "DefaultPhoneNumber", Extension.Mobile);
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(89);
                        grid.AddAttribute(90, "xs", 12);
                        grid.AddAttribute(91, "Class", "mb-4");
                        grid.AddAttribute(92, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(93);
                            item.AddAttribute(94, "Class", "color-neutral--700 typo__400--14");
                            item.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, BusinessOnboardingResource.Extension)));
                            item.CloseComponent();
                            item.OpenComponent<MudTextField<uint?>>(97);
                            item.AddAttribute(98, "Class", "mt-2");
                            item.AddAttribute(99, "Variant", Variant.Outlined);
                            item.AddAttribute(100, "Margin", Margin.Dense);
                            item.AddAttribute(101, "Placeholder", ExtensionRange);
                            item.AddAttribute(102, "Immediate", true);
                            // The same range check used by IsValid, so the field message and the
                            // submit check agree.
                            item.AddAttribute(103, "Validation", new Func<uint?, string>(CheckExtensionRange));
                            item.AddAttribute(104, "FullWidth", true);
                            // Restricts typed input to digits only, which fits the unsigned
                            // extension value.
                            item.AddAttribute(105, "Mask", new RegexMask(@"^\d+$", null));
                            item.AddAttribute(106, "Value", Extension.Extension);
                            item.AddAttribute(107, "ValueChanged", EventCallback.Factory.Create<uint?>(this, value => Extension.Extension = value));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                // Captures the MudForm instance so OnSubmitClick can inspect its Errors.
                paper.AddComponentReferenceCapture(108, reference => Form = (MudForm)reference);
                paper.CloseComponent();

                paper.OpenComponent<AlertMessage>(109);
                // Shows the alert only while the last failed result left a nonzero error code.
                paper.AddAttribute(110, "Show", Error.Code != 0);
                paper.AddAttribute(111, "Error", Error);
                paper.CloseComponent();
            }));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.AddAttribute(112, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(113);
            actions.AddAttribute(114, "Class", "platform-btn rounded-lg typo__700--16 mb-6 mx-3");
            actions.AddAttribute(115, "Color", Color.Primary);
            actions.AddAttribute(116, "DropShadow", false);
            actions.AddAttribute(117, "FullWidth", true);
            // Disabled until the form reports valid and a mobile number is present, since the
            // phone component supplies its value only through its change callback.
            actions.AddAttribute(118, "Disabled", !Success || Extension.Mobile.IsNullOrEmpty());
            actions.AddAttribute(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmitClick));
            actions.AddAttribute(120, "Variant", Variant.Filled);
            actions.AddAttribute(121, "ChildContent", (RenderFragment)(button =>
            {
                // While a submit is in progress, a spinner is drawn before the button title.
                if (IsSubmitting)
                {
                    button.OpenComponent<MudProgressCircular>(122);
                    button.AddAttribute(123, "Color", Color.Default);
                    button.AddAttribute(124, "Indeterminate", true);
                    button.CloseComponent();
                }
                button.OpenComponent<MudText>(125);
                button.AddAttribute(126, "Class", "mx-2");
                button.AddAttribute(127, "ChildContent", (RenderFragment)(text => text.AddContent(128, BtnTitle)));
                button.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
