/*
 * Renders the onboarding step where a business picks a subdomain, a digit count, an extension
 * range of that length, and an owner extension inside that range. The MudBlazor markup is built by
 * hand in BuildRenderTree. On start it loads the extension ranges through
 * GetBusinessExtensionRanges and derives the digit choices from their lengths. Picking a digit
 * narrows the range list and clears the later choices. Each subdomain edit asks
 * IsAvailableSubdomain whether the name is free, unless a BusinessId was supplied, which locks the
 * field until it is cleared. Field changes run ValidateForm, whose flag gates Next, which hands
 * the data to OnConfirm, while Back raises OnBackButtonClicked.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.BusinessOnboarding;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;

namespace BrideMex.SharedUI.Components.Business.Steps;

public partial class SelectSubdomain : ComponentBase
{
    /// <summary>
    /// ValidateForm, the range filters, the Disabled checks and the owner placeholder read this
    /// parameter, while the input bindings write through _subdomainInformation.
    /// </summary>
    [Parameter] public SubdomainInformation SubdomainInformationData { get; set; }

    [Parameter] public EventCallback<SubdomainInformation> OnConfirm { get; set; }
    
    [Parameter] public EventCallback OnBackButtonClicked { get; set; }
    
    /// <summary>
    /// Receives the subdomain text and answers with Data true when the name is free; SetSubdomain
    /// treats Data false as taken.
    /// </summary>
    [Parameter] public Func<string, Task<ApiResponseBase<bool>>> IsAvailableSubdomain { get; set; }
    
    /// <summary>
    /// Called once during initialization; each returned range carries a Length in digits and From
    /// and To bounds.
    /// </summary>
    [Parameter] public Func<Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>>> GetBusinessExtensionRanges { get; set; }
    
    /// <summary>
    /// Defaults to Guid.Empty; any other value starts the subdomain field locked and skips
    /// availability checks.
    /// </summary>
    [Parameter] public Guid BusinessId { get; set; } = new ();

    /// <summary>
    /// When set, an AlertMessage is rendered under the card and is shown only for a nonzero Code.
    /// </summary>
    [Parameter] public Account.Domain.Models.ApiResponseModels.Error Error { get; set; }
    
    [Inject] private ILogger<SelectSubdomain> Logger { get; set; }
    
    [Inject] private IState<ProfileState> ProfileInfo { get; set; }
    
    /// <summary>
    /// All ranges loaded from GetBusinessExtensionRanges; ExtensionsToShow is always filtered from
    /// this list.
    /// </summary>
    private List<ExtensionRangeDto> _extensions = [];
    
    /// <summary>
    /// Ranges whose Length matches the chosen digit count; these are the items of the range select.
    /// </summary>
    private List<ExtensionRangeDto> ExtensionsToShow { get; set; } = [];

    /// <summary>
    /// Distinct range lengths as strings in first-seen order, e.g. lengths 3, 3, 4 give "3" and
    /// "4"; while empty, a spinner stands in for the digit select.
    /// </summary>
    private List<string> Digits { get; set; } = [];
    
    /// <summary>
    /// Starts true so Next is disabled before the first ValidateForm run.
    /// </summary>
    private bool _formIsNotValid = true;
    private SubdomainInformation _subdomainInformation;
    /// <summary>
    /// True while an availability request is pending; it keeps Next disabled and makes ValidateForm
    /// fail.
    /// </summary>
    private bool _processing;
    /// <summary>
    /// Set from the availability answer; it swaps the hint for error text and puts the subdomain
    /// field into its error state.
    /// </summary>
    private bool _subdomainAlreadyExists;
    /// <summary>
    /// Makes the subdomain field read-only and stops SetSubdomain from querying availability; it is
    /// cleared by the field's clear button.
    /// </summary>
    private bool _disableSubDomain;

    protected override async Task OnInitializedAsync()
    {
        // A supplied business id opens the subdomain field read-only instead of checking it.
        if (BusinessId != Guid.Empty)
        {
            _disableSubDomain = true;
        }
        _subdomainInformation = SubdomainInformationData;
        // Ranges load last; a digit already stored in the parameter pre-filters ExtensionsToShow,
        // so earlier choices reappear with their range list.
        await GetExtensions();
    }

    protected async Task SetSubdomain()
    {
        // Skips the remote check for an empty name or a locked field; ValidateForm still runs
        // below in both cases.
        if (!_subdomainInformation.Subdomain.IsNullOrEmpty() && !_disableSubDomain)
        {
            try
            { 
                // Set before the await so a render during the request keeps Next disabled.
                _processing = true;
                var response = await IsAvailableSubdomain(_subdomainInformation.Subdomain);
                if (response.Success)
                {
                    _processing = false;
                    // Data true means free, so the taken flag is its negation; _processing is
                    // cleared only when the call reports Success.
                    _subdomainAlreadyExists = !response.Data;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the check are logged and not rethrown, so typing can continue.
                Logger.LogError(e, "Error in check existence subdomain");
            }
        }

        // Runs after any check and on every change, so the form is re-validated with the new
        // taken and processing flags, and an emptied subdomain disables Next.
        ValidateForm();
    }
    
    protected void RangeExtensionDigitSelected()
    {
        // Keeps only ranges with the chosen digit count, e.g. choosing "4" from lengths 3, 3, 4
        // leaves one range; int.Parse throws on a digit that is not a number.
        ExtensionsToShow = _extensions.Where(x => x.Length == int.Parse(SubdomainInformationData.RangeExtensionDigit))
            .ToList();

        // Clears the range and owner extension because a range picked for the old digit count is
        // not in the new list.
        SubdomainInformationData.RangeExtension = string.Empty;
        SubdomainInformationData.BusinessOwnerExtension = null;
        ValidateForm();
    }

    protected void ValidateForm()
    {
        // A null BusinessOwnerExtension becomes an empty string through Nullable ToString, so a
        // missing extension counts as empty; a pending check or a taken name also blocks Next.
        _formIsNotValid = SubdomainInformationData.Subdomain.IsNullOrEmpty() ||
                          SubdomainInformationData.RangeExtensionDigit.IsNullOrEmpty() ||
                          SubdomainInformationData.RangeExtension.IsNullOrEmpty() ||
                          SubdomainInformationData.BusinessOwnerExtension.ToString().IsNullOrEmpty() ||
                          _subdomainAlreadyExists ||
                          _processing;
    }

    protected void NextBtnClicked()
    {
        // Only a form that passed ValidateForm is handed to OnConfirm; an invalid click does
        // nothing.
        if (!_formIsNotValid)
        {
             OnConfirm.InvokeAsync(_subdomainInformation);
        }
    }
    
    protected void BackBtnClicked()
    {
        OnBackButtonClicked.InvokeAsync();
    }

    /// <summary>
    /// Validation callback for the owner extension field: it returns the message to show, or null
    /// when the value is acceptable.
    /// </summary>
    protected string CheckExtensionRange(uint? extension)
    {
        // With no range chosen there is nothing to check against, so null is returned, which
        // MudBlazor treats as valid.
        if (!SubdomainInformationData.RangeExtension.IsNullOrEmpty())
        {
            // Range strings come from the select items as From~To, e.g. "100~199".
            var range = StringUtil.ExtractExtensionRange(SubdomainInformationData.RangeExtension);
            // With 100~199, 150 returns null and 250 returns the message filled with 100 and 199;
            // a null extension fails both lifted comparisons and also gets the message.
            if (extension >= range.minExtension && extension <= range.maxExtension)
            {
                return null;
            }

            return string.Format(BusinessOnboardingResource.ExtensionRangeMessage, range.minExtension, range.maxExtension);
        }

        return null;
    }

    /// <summary>
    /// Runs once from OnInitializedAsync. A failed response leaves both lists empty, so the digit
    /// spinner stays on screen.
    /// </summary>
    private async Task GetExtensions()
    {
        try
        {
            var result = await GetBusinessExtensionRanges();
            if (result.Success)
            {
                _extensions = result.Data.ToList();
                Digits = _extensions.Select(extension => extension.Length.ToString()).Distinct().ToList();
            }
            
            StateHasChanged();
            // Restores the range list for a digit already set. With ranges loaded, an empty or
            // non-numeric digit makes int.Parse throw, which is caught and logged below, leaving
            // ExtensionsToShow empty.
            ExtensionsToShow = _extensions.Where(x => x.Length == int.Parse(SubdomainInformationData.RangeExtensionDigit))
                .ToList();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in Get extension ranges");
        }
    }

    /// <summary>
    /// Wired to the subdomain clear button: it unlocks the field and drops any taken state so a new
    /// name can be checked.
    /// </summary>
    private void EnableChangingSubdomain()
    {
        _disableSubDomain = false;
        _subdomainAlreadyExists = false;
    }

    /// <summary>
    /// Sequence numbers are fixed within each builder scope so the renderer can match frames
    /// between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "onboarding-subdomain");
        // The method group cast to RenderFragment defers BuildStep until MudItem renders its child
        // content.
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildStep);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders a title, then a flat paper holding one full-width grid cell whose content is the
    /// card.
    /// </summary>
    private void BuildStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(item =>
            AddText(item, 0, "typo__500--20 color-neutral--600 mb-4 mt-5", BusinessOnboardingResource.SelectSubdomainAndExtensionTitle)));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(2);
        builder.AddComponentParameter(3, "Elevation", 0);
        builder.AddComponentParameter(4, "Class", "d-flex align-center justify-center rounded-12 pa-6");
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(0);
            paper.AddComponentParameter(1, "Spacing", 0);
            paper.AddComponentParameter(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddComponentParameter(2, "Class", "onboarding-subdomain__card");
                grid.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildCard);
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the form fields first, then the optional error alert, then the Back and Next row.
    /// </summary>
    private void BuildCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Width", "100%");
        builder.AddComponentParameter(3, "Class", "rounded-lg");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();

        if (Error != null)
        {
            builder.OpenComponent<AlertMessage>(5);
            builder.AddComponentParameter(6, "Show", Error.Code != 0);
            builder.AddComponentParameter(7, "Error", Error);
            builder.CloseComponent();
        }

        builder.OpenComponent<MudItem>(8);
        builder.AddComponentParameter(9, "Class", "d-flex justify-space-between");
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)BuildButtons);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders four stacked blocks: the subdomain with its hint or error, the digit count, the
    /// range, and the owner extension. Sequence numbers jump between blocks and differ across
    /// if/else branches, so each alternative keeps its own identity when diffed.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "xs", "12");
        builder.AddAttribute(2, "Class", "mb-4");
        AddText(builder, 3, "color-neutral--700 typo__400--14", BusinessOnboardingResource.SelectSubdomainTitle);
        builder.OpenComponent<MudItem>(4);
        builder.AddComponentParameter(5, "Class", "d-flex align-center");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildSubdomainField);
        builder.CloseComponent();
        // Error text replaces the hint when the last check reported the name as taken.
        if (_subdomainAlreadyExists)
        {
            AddText(builder, 7, "color-error--600 typo__400--14 mt-2", BusinessOnboardingResource.SubdomainErrorText);
        }
        else
        {
            AddText(builder, 8, "color-neutral--600 typo__400--14 mt-2", BusinessOnboardingResource.SubdomainHintText);
        }
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "xs", "12");
        builder.AddAttribute(12, "Class", "mb-4");
        AddText(builder, 13, "color-neutral--700 typo__400--14", BusinessOnboardingResource.RangeExtensionDigitTitle);
        // Until ranges load, a disabled field with an indeterminate spinner stands in for the
        // select.
        if (Digits.Count > 0)
        {
            builder.OpenComponent<MudSelect<string>>(14);
            builder.AddComponentParameter(15, "Class", "mt-2");
            builder.AddComponentParameter(16, "Placeholder", BusinessOnboardingResource.RangeExtensionDigitPlaceholder);
            builder.AddComponentParameter(17, "Variant", Variant.Outlined);
            builder.AddComponentParameter(18, "Margin", Margin.Dense);
            builder.AddComponentParameter(19, "FullWidth", true);
            // Selecting a digit refilters the ranges and resets later choices; ValueChanged below
            // stores the value itself.
            builder.AddComponentParameter(20, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, RangeExtensionDigitSelected));
            builder.AddComponentParameter(21, "AnchorOrigin", Origin.BottomCenter);
            builder.AddComponentParameter(22, "Value", _subdomainInformation.RangeExtensionDigit);
            builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _subdomainInformation.RangeExtensionDigit = value));
            builder.AddComponentParameter(24, "ChildContent", (RenderFragment)(select =>
            {
                foreach (var digit in Digits)
                {
                    select.OpenComponent<MudSelectItem<string>>(0);
                    select.AddComponentParameter(1, "Value", digit);
                    select.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddContent(0, digit);
                        item.AddContent(1, " ");
                        item.AddContent(2, BusinessOnboardingResource.Digit);
                    }));
                    select.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudField>(25);
            builder.AddComponentParameter(26, "Variant", Variant.Outlined);
            builder.AddComponentParameter(27, "Margin", Margin.Dense);
            builder.AddComponentParameter(28, "InnerPadding", false);
            builder.AddComponentParameter(29, "Disabled", true);
            builder.AddComponentParameter(30, "Class", "onboarding-subdomain--input-loading");
            builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenComponent<MudProgressCircular>(0);
                field.AddComponentParameter(1, "Size", Size.Small);
                field.AddComponentParameter(2, "Indeterminate", true);
                field.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "xs", "12");
        builder.AddAttribute(42, "Class", "mb-4");
        AddText(builder, 43, "color-neutral--700 typo__400--14", BusinessOnboardingResource.SelectRangeExtensionTitle);
        builder.OpenComponent<MudSelect<string>>(44);
        builder.AddComponentParameter(45, "Class", "mt-2");
        builder.AddComponentParameter(46, "Placeholder", BusinessOnboardingResource.SelectRangeExtensionPlaceholder);
        builder.AddComponentParameter(47, "Variant", Variant.Outlined);
        builder.AddComponentParameter(48, "Margin", Margin.Dense);
        builder.AddComponentParameter(49, "FullWidth", true);
        builder.AddComponentParameter(50, "Dense", true);
        builder.AddComponentParameter(51, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, ValidateForm));
        // Stays disabled until a digit is chosen and at least one range matches it.
        builder.AddComponentParameter(52, "Disabled", SubdomainInformationData.RangeExtensionDigit == string.Empty || ExtensionsToShow.Count == 0);
        builder.AddComponentParameter(53, "Value", _subdomainInformation.RangeExtension);
        builder.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _subdomainInformation.RangeExtension = value));
        builder.AddComponentParameter(55, "ChildContent", (RenderFragment)(select =>
        {
            foreach (var extension in ExtensionsToShow)
            {
                select.OpenComponent<MudSelectItem<string>>(0);
                // Item values use From~To, the format CheckExtensionRange passes to
                // StringUtil.ExtractExtensionRange.
                select.AddComponentParameter(1, "Value", extension.From.ToString() + "~" + extension.To.ToString());
                select.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
                {
                    item.AddContent(0, extension.From.ToString());
                    item.AddContent(1, " ~ ");
                    item.AddContent(2, extension.To.ToString());
                }));
                select.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "xs", "12");
        builder.AddAttribute(62, "Class", "mb-4");
        AddText(builder, 63, "color-neutral--700 typo__400--14", BusinessOnboardingResource.OwnerExtensionTitle);
        builder.OpenComponent<MudTextField<uint?>>(64);
        builder.AddComponentParameter(65, "Class", "mt-2");
        builder.AddComponentParameter(66, "Variant", Variant.Outlined);
        builder.AddComponentParameter(67, "Margin", Margin.Dense);
        // Shows the chosen range as a hint, falling back to the resource placeholder while
        // RangeExtension is null.
        builder.AddComponentParameter(68, "Placeholder", SubdomainInformationData.RangeExtension ?? BusinessOnboardingResource.OwnerExtensionPlaceholder);
        builder.AddComponentParameter(69, "Immediate", true);
        // Runs CheckExtensionRange on the value so out-of-range numbers show the range message.
        builder.AddComponentParameter(70, "Validation", new Func<uint?, string>(CheckExtensionRange));
        builder.AddComponentParameter(71, "FullWidth", true);
        // Re-validates the form on each keystroke, since Immediate is on.
        builder.AddComponentParameter(72, "TextChanged", EventCallback.Factory.Create<string>(this, ValidateForm));
        builder.AddComponentParameter(73, "Disabled", SubdomainInformationData.RangeExtensionDigit == string.Empty);
        // The digits-only mask keeps the text convertible to uint?.
        builder.AddComponentParameter(74, "Mask", (IMask)new RegexMask(@"^\d+$"));
        builder.AddComponentParameter(75, "Value", _subdomainInformation.BusinessOwnerExtension);
        builder.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<uint?>(this, value => _subdomainInformation.BusinessOwnerExtension = value));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildSubdomainField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        builder.AddComponentParameter(2, "Class", "onboarding-subdomain--left-field py-1 flex-1 px-0");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudTextField<string>>(0);
            paper.AddComponentParameter(1, "Class", "onboarding-subdomain__input mt-n3 ml-3 ma-0");
            paper.AddComponentParameter(2, "Placeholder", BusinessOnboardingResource.SelectSubdomainPlaceholder);
            paper.AddComponentParameter(3, "Margin", Margin.Dense);
            paper.AddComponentParameter(4, "Immediate", true);
            paper.AddComponentParameter(5, "Underline", false);
            paper.AddComponentParameter(6, "Adornment", Adornment.End);
            // Locked until the clear button calls EnableChangingSubdomain.
            paper.AddComponentParameter(7, "ReadOnly", _disableSubDomain);
            // Every text change goes through SetSubdomain, which may call IsAvailableSubdomain.
            paper.AddComponentParameter(8, "TextChanged", EventCallback.Factory.Create<string>(this, SetSubdomain));
            paper.AddComponentParameter(9, "Clearable", true);
            paper.AddComponentParameter(10, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, EnableChangingSubdomain));
            paper.AddComponentParameter(11, "Error", _subdomainAlreadyExists);
            paper.AddComponentParameter(12, "Variant", Variant.Text);
            paper.AddComponentParameter(13, "Value", _subdomainInformation.Subdomain);
            paper.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _subdomainInformation.Subdomain = value));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(4);
        builder.AddComponentParameter(5, "Outlined", true);
        builder.AddComponentParameter(6, "Class", "onboarding-subdomain--right-field");
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(paper =>
            AddText(paper, 0, "color-neutral--700 typo__400--16 py-1 flex-1", BusinessOnboardingResource.Domain)));
        builder.CloseComponent();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Class", "platform-btn mt-5 onboarding__back-btn");
        builder.AddComponentParameter(2, "Color", Color.Tertiary);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "FullWidth", true);
        builder.AddComponentParameter(5, "DropShadow", false);
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackBtnClicked));
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(button => button.AddContent(0, BusinessOnboardingResource.BackButton)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(8);
        builder.AddComponentParameter(9, "Class", "platform-btn onboarding-subdomain__submit-btn mt-5 onboarding__next-btn");
        builder.AddComponentParameter(10, "Color", Color.Primary);
        builder.AddComponentParameter(11, "Variant", Variant.Filled);
        builder.AddComponentParameter(12, "FullWidth", true);
        builder.AddComponentParameter(13, "DropShadow", false);
        // Disabled while the form is invalid or an availability check is still pending.
        builder.AddComponentParameter(14, "Disabled", _formIsNotValid || _processing);
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NextBtnClicked));
        builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(button =>
        {
            button.OpenComponent<MudText>(0);
            button.AddComponentParameter(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, BusinessOnboardingResource.NextButton)));
            button.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the MudText in a region, so its inner sequence numbers start at 0 without clashing
    /// with the caller's; the caller's sequence identifies the region.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string cssClass, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
