/*
 * Renders the company-information step of business onboarding as a hand-built Blazor render tree:
 * a company name box, a country picker, a registration number box, a sales tax box and a Next
 * button. The text boxes write straight onto _companyInformation, which OnInitialized takes from
 * the CompanyInformationData parameter. Their TextChanged events rerun ValidateForm, whose result
 * enables or disables Next. The country picker switches between two views: a free-text box that
 * filters CountryList into a SearchList popup, and a read-only field showing the chosen flag and
 * name. SetSelectedItem moves to the read-only view and RemoveInput moves back; Next hands
 * _companyInformation to OnConfirm.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.BusinessOnboarding;
using BrideMex.SharedUI.Components.Common;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Business.Steps;

public class CompanyInformation : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the AdornmentIcon of the read-only country field; clicking that
    /// icon runs RemoveInput.
    /// </summary>
    private const string CloseIconPath = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Must be non-null when the component initialises, because OnInitialized reads its Country at
    /// once and ValidateForm reads its four fields.
    /// </summary>
    [Parameter] public Account.Domain.Models.BusinessOnboarding.CompanyInformation CompanyInformationData { get; set; }
    /// <summary>
    /// Raised by OnNextBtnClicked with _companyInformation as its argument.
    /// </summary>
    [Parameter] public EventCallback<Account.Domain.Models.BusinessOnboarding.CompanyInformation> OnConfirm { get; set; }
    /// <summary>
    /// Source for SearchCountry; defaults to an empty list, so with no countries supplied every
    /// search returns nothing.
    /// </summary>
    [Parameter] public List<CountryModel> CountryList { get; set; } = new();
    /// <summary>
    /// Starts true so Next stays disabled until a keystroke or a pick runs ValidateForm. Prefilled data alone
    /// does not enable the button.
    /// </summary>
    private bool FormIsNotValid { get; set; } = true;
    /// <summary>
    /// Drives the SearchList popup's IsOpen parameter; InputChange sets it and Close clears it.
    /// </summary>
    protected bool IsOpen;
    /// <summary>
    /// Suggestions shown in the popup; InputChange replaces them with each new filtered result.
    /// </summary>
    protected IEnumerable<CountryModel> SuggestionCountries = Enumerable.Empty<CountryModel>();
    /// <summary>
    /// Image source for the flag in the read-only country field; empty when no country is chosen.
    /// </summary>
    private string Flag { get; set; } = string.Empty;
    private MudAutocomplete<CountryModel> _countryInput = new();

    private Account.Domain.Models.BusinessOnboarding.CompanyInformation _companyInformation;
    /// <summary>
    /// Holds the text shown in the country box and field; its Name also decides whether the
    /// SearchList is rendered at all.
    /// </summary>
    private CountryModel SelectedCountry { get; set; } = new();
    /// <summary>
    /// True shows the editable country text box; false shows the read-only field with flag and
    /// close icon.
    /// </summary>
    protected bool IsEditable = true;
    protected bool IsDisable;
    protected string ClassName = string.Empty;

    /// <summary>
    /// Callback for a pick from the SearchList: stores the country's code and flag, revalidates,
    /// then switches the picker to read-only and closes the popup.
    /// </summary>
    public async Task SetSelectedItem(CountryModel country)
    {
        SelectedCountry = country;
        // This is the only place a user action sets a non-empty country code; typing a name alone
        // never fills Country.
        _companyInformation.Country = country?.Code ?? string.Empty;
        Flag = country?.Flag ?? string.Empty;
        ValidateForm();
        // Flips rather than sets IsEditable, so it relies on being reached only while the text box
        // is showing. The SearchList is rendered in both views, so that holds only while IsOpen is
        // false in the read-only view.
        ToggleEditable();
        await Close();
    }

    /// <summary>
    /// Clears the displayed name and the country code stored on _companyInformation, then reopens
    /// the text box.
    /// </summary>
    public async Task RemoveInput()
    {
        // Replacing the object rather than clearing Name matters: SetSelectedItem stored the list
        // item itself here. Later typing through the text box's ValueChanged therefore writes Name
        // on a fresh object and does not rename an entry in CountryList.
        SelectedCountry = new CountryModel();
        _companyInformation.Country = string.Empty;
        IsEditable = true;
        ValidateForm();
    }

    protected override void OnInitialized()
    {
        // Edits made through the form land on this field, while ValidateForm reads the
        // CompanyInformationData parameter instead.
        _companyInformation = CompanyInformationData;

        // Looks up prefilled country data. For a known code, the flag PNG and common name are
        // copied and the picker opens in read-only view. For an unknown or empty code the picker
        // stays an editable text box.
        var countryModel = CountryUtil.GetByCode(_companyInformation.Country);
        if (countryModel != null)
        {
            Flag = countryModel.Flag.Png;
            SelectedCountry.Name = countryModel.Name.Common;
            // Only Name is set on SelectedCountry here, not its code; the code stays on
            // _companyInformation.Country.
            IsEditable = false;
        }
    }

    protected void Open() => IsOpen = true;

    /// <summary>
    /// Closes the suggestion popup and asks for a rerender through InvokeAsync, so it may also be
    /// awaited from outside the renderer's context.
    /// </summary>
    protected async Task Close()
    {
        IsOpen = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Next is disabled while any of the four required fields is null or empty.
    /// </summary>
    protected void ValidateForm()
    {
        // For example, a filled name, registration and tax number with an empty Country still
        // yields true, keeping Next disabled until a country is picked.
        FormIsNotValid = CompanyInformationData.CompanyName.IsNullOrEmpty() ||
                         CompanyInformationData.Country.IsNullOrEmpty() ||
                         CompanyInformationData.RegistrationNumber.IsNullOrEmpty() ||
                         CompanyInformationData.SalesTaxNumber.IsNullOrEmpty();
    }

    protected void OnNextBtnClicked()
    {
        // Passes the edited model to the parent without any further check; the button's Disabled
        // binding is what keeps it from firing on an incomplete form.
        OnConfirm.InvokeAsync(_companyInformation);
    }

    /// <summary>
    /// Whitespace-only or empty queries return the whole list. Otherwise the match is a
    /// case-insensitive substring of Name, so "mex" matches "Mexico". The Where is deferred, so
    /// filtering runs when SearchList enumerates the result.
    /// </summary>
    protected IEnumerable<CountryModel> SearchCountry(string query)
    {
        if (string.IsNullOrWhiteSpace(query))
            return CountryList;
        return CountryList.Where(a => a.Name.Contains(query, StringComparison.InvariantCultureIgnoreCase));
    }

    protected void SelectCountry(CountryModel country)
    {
        _companyInformation.Country = country?.Code ?? string.Empty;
        Flag = country?.Flag ?? string.Empty;
    }

    /// <summary>
    /// TextChanged handler for the editable country box: copies the text into SelectedCountry.Name,
    /// refilters suggestions, opens the popup and revalidates.
    /// </summary>
    private void InputChange(string country)
    {
        // An emptied box returns early. The popup is not reopened or refiltered, and validation is
        // not rerun from here.
        if (string.IsNullOrEmpty(country))
            return;
        SelectedCountry.Name = country;
        SuggestionCountries = null;
        SuggestionCountries = SearchCountry(country);
        Open();
        ValidateForm();
    }

    private void ToggleEditable() => IsEditable = !IsEditable;

    /// <summary>
    /// Layout: a title, then a borderless paper holding a grid whose single item contains the form
    /// fields and the Next button. Sequence numbers are fixed literals per call site so Blazor's
    /// diff can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "onboarding-company-info");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(root =>
        {
            root.OpenComponent<MudItem>(4);
            root.AddAttribute(5, "ChildContent", (RenderFragment)(titleItem =>
            {
                titleItem.OpenComponent<MudText>(6);
                titleItem.AddComponentParameter(7, "Class", "typo__500--20 color-neutral--600 mb-6 mt-8");
                titleItem.AddAttribute(8, "ChildContent", (RenderFragment)(title =>
                    title.AddContent(9, BusinessOnboardingResource.CompanyInformationTitle)));
                titleItem.CloseComponent();
            }));
            root.CloseComponent();
            root.AddMarkupContent(10, "\n    ");
            root.OpenComponent<MudPaper>(11);
            root.AddComponentParameter(12, "Elevation", 0);
            root.AddComponentParameter(13, "Class", "d-flex align-center justify-center rounded-12 pa-6");
            root.AddAttribute(14, "ChildContent", (RenderFragment)(outerPaper =>
            {
                outerPaper.OpenComponent<MudGrid>(15);
                outerPaper.AddComponentParameter(16, "Spacing", 0);
                outerPaper.AddAttribute(17, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(18);
                    grid.AddComponentParameter(19, "xs", 12);
                    grid.AddAttribute(20, "ChildContent", (RenderFragment)(gridItem =>
                    {
                        gridItem.OpenComponent<MudPaper>(21);
                        gridItem.AddComponentParameter(22, "Elevation", 0);
                        gridItem.AddComponentParameter(23, "Class", "rounded-lg");
                        // BuildFormFields uses sequence numbers 25 to 137, so the button and its
                        // neighbours continue from 138.
                        gridItem.AddAttribute(24, "ChildContent", (RenderFragment)BuildFormFields);
                        gridItem.CloseComponent();
                        gridItem.AddMarkupContent(138, "\n                ");
                        gridItem.OpenComponent<MudButton>(139);
                        gridItem.AddComponentParameter(140, "Class", "platform-btn onboarding-company-info__next-btn mt-5");
                        gridItem.AddComponentParameter(141, "Color", Color.Primary);
                        gridItem.AddComponentParameter(142, "Variant", Variant.Filled);
                        gridItem.AddComponentParameter(143, "FullWidth", true);
                        gridItem.AddComponentParameter(144, "DropShadow", false);
                        // Rebinds on every render, so a ValidateForm call followed by a rerender
                        // is what enables or disables Next.
                        gridItem.AddComponentParameter(145, "Disabled", FormIsNotValid);
                        gridItem.AddComponentParameter(146, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNextBtnClicked));
                        gridItem.AddAttribute(147, "ChildContent", (RenderFragment)(button =>
                            button.AddContent(148, BusinessOnboardingResource.NextButton)));
                        gridItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                outerPaper.CloseComponent();
            }));
            root.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildFormFields(RenderTreeBuilder form)
    {
        form.OpenElement(25, "div");
        form.AddAttribute(26, "xs", "12");
        form.AddAttribute(27, "Class", "mb-4");
        form.OpenComponent<MudText>(28);
        form.AddComponentParameter(29, "Class", "color-neutral--700 typo__400--14");
        form.AddAttribute(30, "ChildContent", (RenderFragment)(label =>
            label.AddContent(31, BusinessOnboardingResource.CompanyNameTitle)));
        form.CloseComponent();
        form.AddMarkupContent(32, "\n                        ");
        form.OpenComponent<MudTextField<string>>(33);
        form.AddComponentParameter(34, "Class", "mt-2");
        form.AddComponentParameter(35, "Placeholder", BusinessOnboardingResource.CompanyNamePlaceholder);
        form.AddComponentParameter(36, "Variant", Variant.Outlined);
        form.AddComponentParameter(37, "Margin", Margin.Dense);
        form.AddComponentParameter(38, "FullWidth", true);
        form.AddComponentParameter(39, "Immediate", true);
        // Each of the three plain text boxes pairs Immediate updates with TextChanged, so
        // validation runs on keystrokes rather than only on blur.
        form.AddComponentParameter(40, "TextChanged", EventCallback.Factory.Create<string>(this, ValidateForm));
        form.AddComponentParameter(41, "Value", _companyInformation.CompanyName);
        form.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _companyInformation.CompanyName = value));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(43, "\n                    ");

        form.OpenElement(44, "div");
        form.AddAttribute(45, "xs", "12");
        form.AddAttribute(46, "Class", "mb-4");
        form.OpenComponent<MudText>(47);
        form.AddComponentParameter(48, "Class", "color-neutral--700 typo__400--14");
        form.AddAttribute(49, "ChildContent", (RenderFragment)(label =>
            label.AddContent(50, BusinessOnboardingResource.CountryTitle)));
        form.CloseComponent();
        // The two views use separate sequence ranges (51–60 and 61–80), so switching IsEditable
        // swaps the rendered component rather than reusing it.
        if (IsEditable)
        {
            form.OpenComponent<MudTextField<string>>(51);
            form.AddComponentParameter(52, "Placeholder", BusinessOnboardingResource.CountryPlaceholder);
            form.AddComponentParameter(53, "Immediate", true);
            form.AddComponentParameter(54, "TextChanged", EventCallback.Factory.Create<string>(this, InputChange));
            form.AddComponentParameter(55, "Variant", Variant.Outlined);
            form.AddComponentParameter(56, "Disabled", IsDisable);
            form.AddComponentParameter(57, "Class", ClassName);
            form.AddComponentParameter(58, "Margin", Margin.Dense);
            form.AddComponentParameter(59, "Value", SelectedCountry.Name);
            // Typing writes through to SelectedCountry.Name; after RemoveInput this is the fresh
            // object, not a CountryList entry.
            form.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SelectedCountry.Name = value));
            form.CloseComponent();
        }
        else
        {
            // Read-only view after a pick or a prefilled country: flag image and name, with a
            // close icon that returns to the text box.
            form.OpenComponent<MudField>(61);
            form.AddComponentParameter(62, "Margin", Margin.Dense);
            form.AddComponentParameter(63, "Variant", Variant.Outlined);
            form.AddComponentParameter(64, "Adornment", Adornment.End);
            form.AddComponentParameter(65, "AdornmentIcon", CloseIconPath);
            form.AddComponentParameter(66, "AdornmentColor", Color.Default);
            form.AddComponentParameter(67, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveInput));
            form.AddAttribute(68, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(69, "div");
                field.AddAttribute(70, "Class", "d-flex align-center");
                field.OpenComponent<MudImage>(71);
                field.AddComponentParameter(72, "Src", Flag);
                field.AddComponentParameter(73, "ObjectFit", ObjectFit.Cover);
                field.AddComponentParameter(74, "Elevation", 0);
                field.AddComponentParameter(75, "Width", (int?)21);
                field.AddComponentParameter(76, "Height", (int?)16);
                field.AddComponentParameter(77, "Class", "rounded mx-2");
                field.CloseComponent();
                field.AddMarkupContent(78, "\n                                                        ");
                field.OpenElement(79, "span");
                field.AddContent(80, SelectedCountry.Name);
                field.CloseElement();
                field.CloseElement();
            }));
            form.CloseComponent();
        }
        // The SearchList exists only once some country text is present and the picker is not
        // disabled. Whether its popup shows is then up to IsOpen.
        if (!string.IsNullOrEmpty(SelectedCountry.Name) && !IsDisable)
        {
            form.OpenComponent<SearchList<CountryModel>>(81);
            form.AddComponentParameter(82, "IsOpen", IsOpen);
            form.AddComponentParameter(83, "Items", SuggestionCountries);
            // A click on a suggestion routes to SetSelectedItem, which stores the code and closes
            // the popup.
            form.AddComponentParameter(84, "SelectedItem", EventCallback.Factory.Create<CountryModel>(this, SetSelectedItem));
            // Template for each suggestion row: the country's flag image beside its name, sized
            // like the flag in the read-only field.
            form.AddAttribute(85, "Item", (RenderFragment<CountryModel>)(country => suggestion =>
            {
                suggestion.OpenElement(86, "div");
                suggestion.AddAttribute(87, "class", "d-flex justify-content-start flex-grow-1 gap-4");
                suggestion.AddAttribute(88, "style", "align-items: center;");
                suggestion.OpenComponent<MudImage>(89);
                suggestion.AddComponentParameter(90, "Src", country.Flag);
                suggestion.AddComponentParameter(91, "ObjectFit", ObjectFit.Cover);
                suggestion.AddComponentParameter(92, "Elevation", 0);
                suggestion.AddComponentParameter(93, "Width", (int?)21);
                suggestion.AddComponentParameter(94, "Height", (int?)16);
                suggestion.AddComponentParameter(95, "Class", "rounded mr-2");
                suggestion.CloseComponent();
                suggestion.AddMarkupContent(96, "\n                                                            ");
                suggestion.OpenElement(97, "span");
                suggestion.AddAttribute(98, "class", "autocomplete__suggested-item");
                suggestion.AddContent(99, country.Name);
                suggestion.CloseElement();
                suggestion.CloseElement();
            }));
            form.CloseComponent();
        }
        form.CloseElement();
        form.AddMarkupContent(100, "\n                    ");

        form.OpenElement(101, "div");
        form.AddAttribute(102, "xs", "12");
        form.AddAttribute(103, "Class", "mb-4");
        form.OpenComponent<MudText>(104);
        form.AddComponentParameter(105, "Class", "color-neutral--700 typo__400--14");
        form.AddAttribute(106, "ChildContent", (RenderFragment)(label =>
            label.AddContent(107, BusinessOnboardingResource.RegistrationTitle)));
        form.CloseComponent();
        form.AddMarkupContent(108, "\n                        ");
        form.OpenComponent<MudTextField<string>>(109);
        form.AddComponentParameter(110, "Class", "mt-2");
        form.AddComponentParameter(111, "Placeholder", BusinessOnboardingResource.RegistrationNumberPlaceholder);
        form.AddComponentParameter(112, "Variant", Variant.Outlined);
        form.AddComponentParameter(113, "Margin", Margin.Dense);
        form.AddComponentParameter(114, "FullWidth", true);
        form.AddComponentParameter(115, "Immediate", true);
        form.AddComponentParameter(116, "TextChanged", EventCallback.Factory.Create<string>(this, ValidateForm));
        // Registration and sales tax boxes follow the same pattern as the company name: Value
        // reads the model, ValueChanged writes it back, and TextChanged revalidates.
        form.AddComponentParameter(117, "Value", _companyInformation.RegistrationNumber);
        form.AddComponentParameter(118, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _companyInformation.RegistrationNumber = value));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(119, "\n                    ");

        form.OpenElement(120, "div");
        form.AddAttribute(121, "xs", "12");
        form.AddAttribute(122, "Class", "mb-4");
        form.OpenComponent<MudText>(123);
        form.AddComponentParameter(124, "Class", "color-neutral--700 typo__400--14");
        form.AddAttribute(125, "ChildContent", (RenderFragment)(label =>
            label.AddContent(126, BusinessOnboardingResource.SalesTaxTitle)));
        form.CloseComponent();
        form.AddMarkupContent(127, "\n                        ");
        form.OpenComponent<MudTextField<string>>(128);
        form.AddComponentParameter(129, "Class", "mt-2");
        form.AddComponentParameter(130, "Placeholder", BusinessOnboardingResource.SalesTaxPlaceholder);
        form.AddComponentParameter(131, "Variant", Variant.Outlined);
        form.AddComponentParameter(132, "Margin", Margin.Dense);
        form.AddComponentParameter(133, "FullWidth", true);
        form.AddComponentParameter(134, "Immediate", true);
        form.AddComponentParameter(135, "TextChanged", EventCallback.Factory.Create<string>(this, ValidateForm));
        form.AddComponentParameter(136, "Value", _companyInformation.SalesTaxNumber);
        form.AddComponentParameter(137, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _companyInformation.SalesTaxNumber = value));
        form.CloseComponent();
        form.CloseElement();
    }
}
