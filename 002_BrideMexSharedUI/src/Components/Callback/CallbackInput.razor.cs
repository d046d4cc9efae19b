/*
 * A Blazor component that lets the user type or pick a phone number and then asks a delegate
 * supplied by the parent for callback rate information on it. If the lookup returns data, it shows
 * an expandable rate panel; otherwise it shows an error panel with a retry button. The render tree
 * is built by hand. Each change in the Phone child goes to GetCallBackInfo, which strips the
 * number's formatting, calls FetchCallbackInfo, stores the result in CallBackInfo and notifies the
 * parent. The contacts button runs a chain of dialogs: phone book fetch, an optional retry alert,
 * the contact list, then the contact's details. The number picked there is pushed into the Phone
 * child and looked up with IsCalledByContact set, so the selection survives the lookup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using RESTCountries.NET.Models;
using System.Diagnostics.CodeAnalysis;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Dialogs;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Callback;

[SuppressMessage("Roslynator", "RCS1021:Convert lambda expression body to expression body.", Justification = "<Pending>")]
public class CallbackInput : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Supplies UserCulture, which is used to format the per-minute rate in the title chip.
    /// </summary>
    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;

    [Inject]
    private ILogger<CallbackInput> Logger { get; set; } = default!;

    /// <summary>
    /// Opens the retry alert, the contact list and the contact details dialogs, each awaited for
    /// its result.
    /// </summary>
    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Parameter]
    public string Title { get; set; } = string.Empty;
    [Parameter]
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Passed straight through to the Phone child on every render.
    /// </summary>
    [Parameter]
    public List<Country> AllCountries { get; set; } = [];
    /// <summary>
    /// Raised with an empty string when the input is emptied or Clear runs. Otherwise it is raised
    /// with the unstripped number only after a successful lookup, so a failed lookup leaves the
    /// parent's last number unchanged.
    /// </summary>
    [Parameter]
    public EventCallback<string> PhoneNumberChangedEvent { get; set; }
    /// <summary>
    /// Receives the response data after each lookup, or null when the lookup failed or Clear ran.
    /// </summary>
    [Parameter]
    public EventCallback<CallbackInfoResponse> CallbackInfoReceivedEvent { get; set; }
    /// <summary>
    /// Must be set by the parent before any number is entered, since GetCallBackInfo calls it for
    /// every non-empty number. Its Success flag decides between the rate panel and the error panel.
    /// </summary>
    [Parameter]
    public Func<CallbackInfoRequest, Task<ApiResponseBase<CallbackInfoResponse>>> FetchCallbackInfo { get; set; } = null!;
    /// <summary>
    /// Sent as the request currency and also used to format the rate shown in the chip.
    /// </summary>
    [Parameter]
    public string UserCurrency { get; set; } = string.Empty;
    [Parameter]
    public string UserCurrencySymbol { get; set; } = string.Empty;
    /// <summary>
    /// Shown in the panel title when the number was typed rather than picked from a contact.
    /// </summary>
    [Parameter]
    public string RateInformationLabel { get; set; } = string.Empty;
    [Parameter]
    public bool IsDisabled { get; set; }
    /// <summary>
    /// Mapped through PhoneUtil.ToPhoneNumberFormat into a new LinkedPhoneNumbers list on every
    /// render of the input area.
    /// </summary>
    [Parameter]
    public List<LinkedPhoneNumberModel> AuthorizedNumbers { get; set; } = [];
    /// <summary>
    /// Called each time the contacts button is clicked, and again on each confirmed retry.
    /// </summary>
    [Parameter]
    public Func<Task<ApiResponseBase<PhoneBookResponse>>> GetUserPhoneBookAsync { get; set; } = null!;
    [Parameter]
    public string DefaultPhoneNumber { get; set; } = string.Empty;
    [Parameter]
    public string DisabledPhoneNumber { get; set; } = string.Empty;
    [Parameter]
    public bool IsValidAllTypeNumber { get; set; }
    #endregion

    #region Icons
    /// <summary>
    /// SVG path markup handed to MudIcon, to button StartIcon and to the alert dialog's IconDialog
    /// parameter.
    /// </summary>
    private const string ContactsIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H4V6h16v12zM4 0h16v2H4zm0 22h16v2H4zm8-10c1.38 0 2.5-1.12 2.5-2.5S13.38 7 12 7 9.5 8.12 9.5 9.5 10.62 12 12 12zm0-3.5c.55 0 1 .45 1 1s-.45 1-1 1-1-.45-1-1 .45-1 1-1zm5 7.49C17 13.9 13.69 13 12 13s-5 .9-5 2.99V17h10v-1.01zm-8.19-.49c.61-.52 2.03-1 3.19-1 1.17 0 2.59.48 3.2 1H8.81z\"/>";
    private const string PhoneIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M17 1.01L7 1c-1.1 0-2 .9-2 2v18c0 1.1.9 2 2 2h10c1.1 0 2-.9 2-2V3c0-1.1-.9-1.99-2-1.99zM17 19H7V5h10v14z\"/>";
    private const string ArrowDropUpIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 14l5-5 5 5z\"/>";
    private const string ArrowDropDownIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 10l5 5 5-5z\"/>";
    private const string ErrorIcon = "<path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 5V1L7 6l5 5V7c3.31 0 6 2.69 6 6s-2.69 6-6 6-6-2.69-6-6H4c0 4.42 3.58 8 8 8s8-3.58 8-8-3.58-8-8-8z\"/>";
    #endregion

    #region Private Fields
    /// <summary>
    /// Assigned by the reference capture when the input area renders, so Focus, Clear and
    /// ShowContactInfoDialog need the component to have rendered at least once.
    /// </summary>
    private Phone _phoneComponent = null!;
    /// <summary>
    /// Contact chosen in the contact list dialog; ShowContactInfoDialog checks it again after its
    /// own dialog closes.
    /// </summary>
    private PhoneBookItem? _selectedPhoneBookItem;
    /// <summary>
    /// Non-null only while the current number came from a contact; BuildRateTitle uses it to show
    /// that number instead of RateInformationLabel.
    /// </summary>
    private PhoneNumberItem? _selectedPhoneNumber;
    /// <summary>
    /// Last number received from the Phone child, kept in its display form. BuildResult renders
    /// nothing while it is empty, and the retry button looks it up again.
    /// </summary>
    private string _phoneNumber = string.Empty;
    #endregion

    #region Private Properties
    /// <summary>
    /// Drives the LoadingWrapper; it is false only while FetchCallbackInfo is awaited.
    /// </summary>
    private bool IsLoaded { get; set; }
    /// <summary>
    /// Gates the whole result area; it is set true when a non-empty number is looked up and false
    /// on empty input or Clear.
    /// </summary>
    private bool ShowResult { get; set; }
    /// <summary>
    /// One-shot flag that GetCallBackInfo reads and always resets, so it affects only the lookup
    /// that immediately follows a contact pick.
    /// </summary>
    private bool IsCalledByContact { get; set; }
    private CallbackInfoResponse? CallBackInfo { get; set; }
    /// <summary>
    /// Captured from the rendered panel; BuildRateTitle reads its Expanded state to choose the
    /// arrow icon.
    /// </summary>
    private MudExpansionPanel ExpansionPanel { get; set; } = null!;
    #endregion

    #region Public Methods
    /// <summary>
    /// Delegates to the Phone child, which must already be captured.
    /// </summary>
    public void Focus()
    {
        _phoneComponent.Focus();
    }

    /// <summary>
    /// Resets the child input and the result state, then tells the parent of an empty number
    /// followed by null info. _phoneNumber is left as is; ShowResult being false keeps the result
    /// area unrendered until the next lookup sets it again.
    /// </summary>
    public async Task Clear()
    {
        ShowResult = false;
        _phoneComponent.PhoneNumber = string.Empty;
        _selectedPhoneNumber = null;
        await PhoneNumberChangedEvent.InvokeAsync(string.Empty);
        CallBackInfo = null;
        await CallbackInfoReceivedEvent.InvokeAsync(null);
    }

    #endregion

    #region Protected Methods
    /// <summary>
    /// Starts as loaded so no spinner appears before the first lookup.
    /// </summary>
    protected override void OnInitialized()
    {
        IsLoaded = true;
    }

    /// <summary>
    /// The returned task is discarded, so GetCallBackInfo goes on to set IsLoaded without waiting
    /// for the parent's handler to finish. Being virtual, a subclass can replace how the result is
    /// forwarded.
    /// </summary>
    protected virtual void OnCallbackInfoReceivedEvent(CallbackInfoResponse? callBackInfo)
    {
        _ = CallbackInfoReceivedEvent.InvokeAsync(callBackInfo);
    }

    #endregion

    #region Rendering
    /// <summary>
    /// Lays out a grid with a title row and an input row. Sequence numbers are fixed literals so
    /// the renderer can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Spacing", 0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(3);
            grid.AddAttribute(4, "xs", 12);
            grid.AddAttribute(5, "sm", 12);
            grid.AddAttribute(6, "ChildContent", (RenderFragment)(titleItem =>
            {
                titleItem.OpenComponent<MudText>(7);
                titleItem.AddAttribute(8, "Class", "typo__400--16 color-neutral--600 mb-2");
                titleItem.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Title)));
                titleItem.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(11);
            grid.AddAttribute(12, "xs", 12);
            grid.AddAttribute(13, "sm", 12);
            grid.AddAttribute(14, "ChildContent", (RenderFragment)BuildInputArea);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Puts the Phone input and the contacts button in one flex row. The result area is added below
    /// only while ShowResult is true.
    /// </summary>
    private void BuildInputArea(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center");

        builder.OpenComponent<Phone>(2);
        builder.AddAttribute(3, "Name", Name);
        builder.AddAttribute(4, "IsValidAllTypeNumber", IsValidAllTypeNumber);
        builder.AddAttribute(5, "IsDisabled", IsDisabled);
        builder.AddAttribute(6, "AllCountries", AllCountries);
        builder.AddAttribute(7, "DefaultPhoneNumber", DefaultPhoneNumber);
        builder.AddAttribute(8, "DisabledPhoneNumber", DisabledPhoneNumber);
        builder.AddAttribute(9, "LinkedPhoneNumbers", AuthorizedNumbers.Select(s => PhoneUtil.ToPhoneNumberFormat(s.Number)).ToList());
        // Created with this component as receiver, so Blazor re-renders this component when
        // GetCallBackInfo first yields and again when it completes. That is what makes the spinner
        // and then the result appear.
        builder.AddAttribute(10, "PhoneNumberChangedEvent", EventCallback.Factory.Create<string>(this, GetCallBackInfo));
        builder.AddComponentReferenceCapture(11, value => _phoneComponent = (Phone)value);
        builder.CloseComponent();

        builder.OpenComponent<MudTooltip>(12);
        builder.AddAttribute(13, "Text", CallbackResource.SelectFromContacts);
        builder.AddAttribute(14, "Class", "base-tooltip typo__500--12 color-base--white");
        builder.AddAttribute(15, "Arrow", true);
        builder.AddAttribute(16, "Placement", Placement.Start);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<MudButton>(18);
            tooltip.AddAttribute(19, "Class", "call-back__contact-btn ml-3");
            tooltip.AddAttribute(20, "Variant", Variant.Outlined);
            tooltip.AddAttribute(21, "Size", Size.Large);
            tooltip.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenContactList));
            tooltip.AddAttribute(23, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudIcon>(24);
                button.AddAttribute(25, "Icon", ContactsIcon);
                button.AddAttribute(26, "Class", "color-neutral--700");
                button.CloseComponent();
            }));
            tooltip.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();

        if (ShowResult)
        {
            builder.OpenComponent<LoadingWrapper>(27);
            builder.AddAttribute(28, "IsLoaded", IsLoaded);
            // The spinner class is derived from Name; for Name "home" it becomes "home__spinner".
            builder.AddAttribute(29, "Class", Name + "__spinner");
            builder.AddAttribute(30, "ContentWrapper", (RenderFragment)BuildResult);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders nothing when no number is held. Otherwise it shows the rate panel if the last lookup
    /// returned data and the error panel if it returned null.
    /// </summary>
    private void BuildResult(RenderTreeBuilder builder)
    {
        if (string.IsNullOrEmpty(_phoneNumber))
            return;

        if (CallBackInfo is not null)
            BuildRatePanel(builder);
        else
            BuildErrorPanel(builder);
    }

    /// <summary>
    /// Wraps a single dense expansion panel: BuildRateTitle is its always-visible header and
    /// BuildRateDetails is its collapsible body.
    /// </summary>
    private void BuildRatePanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Outlined", true);
        builder.AddAttribute(2, "Class", "mt-4 callback__expand-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudExpansionPanels>(4);
            paper.AddAttribute(5, "Class", "pa-0");
            paper.AddAttribute(6, "Elevation", 0);
            paper.AddAttribute(7, "MultiExpansion", false);
            paper.AddAttribute(8, "Dense", true);
            paper.AddAttribute(9, "ChildContent", (RenderFragment)(panels =>
            {
                panels.OpenComponent<MudExpansionPanel>(10);
                panels.AddAttribute(11, "Dense", true);
                panels.AddAttribute(12, "HideIcon", true);
                panels.AddAttribute(13, "Class", "expansion-panel");
                panels.AddAttribute(14, "TitleContent", (RenderFragment)BuildRateTitle);
                panels.AddAttribute(15, "ChildContent", (RenderFragment)BuildRateDetails);
                panels.AddComponentReferenceCapture(16, value => ExpansionPanel = (MudExpansionPanel)value);
                panels.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The left side shows either the label or the contact's formatted number; the right side shows
    /// a chip with the per-minute rate and an arrow reflecting the panel's expanded state.
    /// </summary>
    private void BuildRateTitle(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center rounded-8");

        builder.OpenComponent<MudText>(2);
        builder.AddAttribute(3, "Class", "typo__400--12 color-base--black");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(label =>
        {
            // A typed number has no selected contact number, so only the label text is shown.
            if (_selectedPhoneNumber is null)
            {
                label.AddContent(5, RateInformationLabel);
                return;
            }

            label.OpenElement(6, "div");
            label.AddAttribute(7, "class", "d-flex");
            label.OpenComponent<MudIcon>(8);
            label.AddAttribute(9, "Size", Size.Small);
            label.AddAttribute(10, "Color", Color.Dark);
            label.AddAttribute(11, "Icon", PhoneIcon);
            label.CloseComponent();
            label.OpenComponent<MudText>(12);
            label.AddAttribute(13, "Class", "ml-1 color-neutral--800 typo__400--14");
            label.AddAttribute(14, "ChildContent", (RenderFragment)(number => number.AddContent(15, PhoneUtil.ToPhoneNumberFormat(_selectedPhoneNumber.Number))));
            label.CloseComponent();
            label.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(16);
        builder.AddAttribute(17, "Inline", true);
        builder.AddAttribute(18, "Class", "rate ml-auto typo__400--12 color-primary--25 mr-n1");
        builder.AddAttribute(19, "Color", Color.Primary);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(rate =>
        {
            rate.OpenComponent<MudChip<string>>(21);
            rate.AddAttribute(22, "Label", true);
            rate.AddAttribute(23, "Variant", Variant.Outlined);
            rate.AddAttribute(24, "Color", Color.Success);
            rate.AddAttribute(25, "tabindex", "-1");
            rate.AddAttribute(26, "ChildContent", (RenderFragment)(chip =>
            {
                chip.OpenComponent<MudText>(27);
                chip.AddAttribute(28, "Class", "ml-2 typo__400--12");
                chip.AddAttribute(29, "Color", Color.Success);
                // A missing response falls back to a rate of 0m, still formatted with UserCurrency
                // and the user's culture.
                chip.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31,
                    CallbackResource.RateMinute + " " + CurrencyUtil.ToFormattedString(CallBackInfo?.RatePerMinute ?? 0m, UserCurrency, BaseInfo.UserCulture, true))));
                chip.CloseComponent();
                chip.OpenComponent<MudIcon>(32);
                chip.AddAttribute(33, "Icon", ExpansionPanel.Expanded ? ArrowDropUpIcon : ArrowDropDownIcon);
                chip.CloseComponent();
            }));
            rate.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Lists six fields of the response. Missing numeric fields fall back to 0 and missing text
    /// fields to an empty string.
    /// </summary>
    private void BuildRateDetails(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", "callback__expansion--paper mb-2 ml-n2 mr-n2 ml-n2 rounded-8");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudList<string>>(4);
            paper.AddAttribute(5, "Dense", true);
            paper.AddAttribute(6, "ChildContent", (RenderFragment)(list =>
            {
                BuildInfoRow(list, 7, CallbackResource.InitialBlockInSeconds,
                    "init-block callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CallBackInfo?.InitialBlockInSeconds ?? 0m);
                BuildInfoRow(list, 8, CallbackResource.BillingBlockInSeconds,
                    "billing-block block callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CallBackInfo?.BillingBlockInSeconds ?? 0m);
                BuildInfoRow(list, 9, CallbackResource.NumberType,
                    "number-type callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CallBackInfo?.NumberType ?? string.Empty);
                BuildInfoRow(list, 10, CallbackResource.GeographicArea,
                    "geo-area callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CallBackInfo?.GeographicArea ?? string.Empty);
                BuildInfoRow(list, 11, CallbackResource.Carrier,
                    "carrier callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CallBackInfo?.Carrier ?? string.Empty);
                // The country name is derived from the number as it was received, not from the
                // stripped request value.
                BuildInfoRow(list, 12, CallbackResource.CountryFlag,
                    "country-flag callback__typo-list--value typo__400--12 color-neutral--900 ml-auto",
                    CountryUtil.GetNameByPhoneNumber(_phoneNumber));
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static row builder. OpenRegion gives each call its own sequence space, so the inner sequence
    /// numbers 0 to 15 can repeat across the six rows without clashing. The caller's sequence (7 to
    /// 12) keeps the rows apart.
    /// </summary>
    private static void BuildInfoRow(RenderTreeBuilder builder, int sequence, string label, string valueClass, object? value)
    {
        builder.OpenRegion(sequence);

        builder.OpenComponent<MudListItem<string>>(0);
        builder.AddAttribute(1, "Dense", (bool?)true);
        builder.AddAttribute(2, "Class", "ml-n1");
        builder.AddAttribute(3, "tabindex", "-1");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenElement(5, "div");
            item.AddAttribute(6, "class", "d-flex align-center mr-n2");
            item.OpenComponent<MudText>(7);
            item.AddAttribute(8, "Class", "typo__400--12 color-neutral--500");
            item.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, label)));
            item.CloseComponent();
            item.OpenComponent<MudText>(11);
            item.AddAttribute(12, "Inline", true);
            item.AddAttribute(13, "Class", valueClass);
            item.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, value)));
            item.CloseComponent();
            item.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseRegion();
    }

    /// <summary>
    /// Shows the failure message in nine grid columns and a retry button in three.
    /// </summary>
    private void BuildErrorPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Class", "mt-3 pa-1 d-flex align-center callback__error-panel");
        builder.AddAttribute(2, "Elevation", 0);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(4);
            paper.AddAttribute(5, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(6);
                grid.AddAttribute(7, "xs", 9);
                grid.AddAttribute(8, "Class", "d-flex align-center");
                grid.AddAttribute(9, "ChildContent", (RenderFragment)(message =>
                {
                    message.OpenComponent<MudIcon>(10);
                    message.AddAttribute(11, "Icon", ErrorIcon);
                    message.AddAttribute(12, "Color", Color.Error);
                    message.AddAttribute(13, "Class", "ml-2");
                    message.CloseComponent();
                    message.OpenComponent<MudText>(14);
                    message.AddAttribute(15, "Class", "ml-2 typo__400--14");
                    message.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, CallbackResource.RateCalcFailed)));
                    message.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(18);
                grid.AddAttribute(19, "xs", 3);
                grid.AddAttribute(20, "Class", "d-flex align-center");
                grid.AddAttribute(21, "ChildContent", (RenderFragment)(action =>
                {
                    action.OpenComponent<MudButton>(22);
                    action.AddAttribute(23, "Variant", Variant.Text);
                    action.AddAttribute(24, "StartIcon", RefreshIcon);
                    action.AddAttribute(25, "FullWidth", true);
                    action.AddAttribute(26, "Color", Color.Primary);
                    // Retrying goes through GetCallBackInfo with IsCalledByContact false. A
                    // contact-picked number therefore loses _selectedPhoneNumber, and the title
                    // falls back to RateInformationLabel.
                    action.AddAttribute(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GetCallBackInfo(_phoneNumber)));
                    action.AddAttribute(28, "Class", "callback__btn--retry mr-2");
                    action.AddAttribute(29, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudText>(30);
                        button.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, CallbackResource.Retry)));
                        button.CloseComponent();
                    }));
                    action.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Handles every number change from the Phone child, plus retries and contact picks. It updates
    /// the shared state that BuildResult and BuildRateTitle read.
    /// </summary>
    private async Task GetCallBackInfo(string phoneNumber)
    {
        _phoneNumber = phoneNumber;

        // A typed change clears any contact selection; only the call made from
        // ShowContactInfoDialog keeps it.
        if (IsCalledByContact == false )
            _selectedPhoneNumber = null;

        IsCalledByContact = false;

        // Empty input hides the result and tells the parent, without calling FetchCallbackInfo.
        if (string.IsNullOrEmpty(phoneNumber))
        {
            CallBackInfo = null;
            ShowResult = false;
            await PhoneNumberChangedEvent.InvokeAsync(phoneNumber);
            return;
        }

        // The handler yields at the fetch below, so the component re-renders here with the spinner
        // visible.
        ShowResult = true;
        IsLoaded = false;

        // Strips spaces, dashes and parentheses but keeps other characters. For example, "(55)
        // 1234-5678" becomes "5512345678", and "+52 55 1234 5678" becomes "+525512345678".
        var cleanedNumber = phoneNumber.Replace(" ", string.Empty);
        cleanedNumber = cleanedNumber.Replace("-", string.Empty);
        cleanedNumber = cleanedNumber.Replace("(", string.Empty);
        cleanedNumber = cleanedNumber.Replace(")", string.Empty);

        var request = new CallbackInfoRequest
        {
            PhoneNumber = cleanedNumber,
            Currency = UserCurrency
        };

        var response = await FetchCallbackInfo(request);

        // A failed response is treated the same as missing data, so the error panel is shown.
        CallBackInfo = response.Success ? response.Data : null;
        if(CallBackInfo is not null)
        {
            await PhoneNumberChangedEvent.InvokeAsync(phoneNumber);
        }

        // The parent receives the info, or null, whatever the outcome; it only receives the number
        // on success.
        OnCallbackInfoReceivedEvent(CallBackInfo);
        IsLoaded = true;
    }

    /// <summary>
    /// Fetches the user's phone book. On success it opens the contact list; on failure it shows the
    /// alert, whose confirmation calls this method again. The user can therefore keep retrying
    /// until the fetch succeeds or they cancel.
    /// </summary>
    private async Task OpenContactList()
    {
        var response = await GetUserPhoneBookAsync();

        if (response.Success)
            await ShowPhoneBookDialog(response.Data.PhoneBookItems);
        else
            await ShowRetryAlertDialog();
    }

    /// <summary>
    /// Asks the user to allow contact access and retry; only a non-cancelled result retries.
    /// </summary>
    private async Task ShowRetryAlertDialog()
    {
        var parameters = new DialogParameters
        {
            { "AvatarClass", "callback__dialog-warning-avatar" },
            { "IconDialog", ContactsIcon },
            { "IconColor", Color.Warning },
            { "Title", CallbackResource.AllowAccessToContacts },
            { "TitleColor", Color.Warning },
            { "Message", CallbackResource.AllowAccessFromMobileAndRetry },
            { "OkText", CallbackResource.Retry }
        };

        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            NoHeader = true
        };

        var dialog = await DialogService.ShowAsync<AlertDialog>(CallbackResource.CallbackTitle, parameters, options);

        var result = await dialog.Result;

        if (!result.Canceled)
            await OpenContactList();
    }

    /// <summary>
    /// Opens the contact list with the fetched items. The dialog title is built by inserting a
    /// space plus Title into the CallbackResource.Choose format. A result that is not a
    /// PhoneBookItem ends the flow without opening the details dialog.
    /// </summary>
    private async Task ShowPhoneBookDialog(List<PhoneBookItem> items)
    {
        var parameters = new DialogParameters
        {
            { "Items", items },
            { "Title", string.Format(CallbackResource.Choose, " " + Title) }
         };

        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            NoHeader = true
        };

        var dialog = await DialogService.ShowAsync<ContactsDialog>(string.Empty, parameters, options);

        var result = await dialog.Result;

        if (!result.Canceled)
        {
            _selectedPhoneBookItem = result.Data as PhoneBookItem;

            if (_selectedPhoneBookItem is not null)
                await ShowContactInfoDialog(_selectedPhoneBookItem);
        }
    }


    /// <summary>
    /// Shows the chosen contact's details and pushes the confirmed choice into the Phone child. If
    /// the result also carries a PhoneNumberItem, it is stored and looked up. IsCalledByContact is
    /// set just before the lookup, so GetCallBackInfo keeps _selectedPhoneNumber and the title
    /// shows that number.
    /// </summary>
    private async Task ShowContactInfoDialog(PhoneBookItem item)
    {
        var parameters = new DialogParameters
        {
            { "SelectedItem", item }
        };

        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            NoHeader = true
        };

        var dialog = await DialogService.ShowAsync<ContactInfoDialog>(string.Empty, parameters, options);

        var result = await dialog.Result;

        if (!result.Canceled && _selectedPhoneBookItem is not null)
        {
            // The number argument is null when the dialog closed without cancelling but returned
            // no PhoneNumberItem; no lookup follows in that case.
            _phoneComponent.SetPhoneBookItem(_selectedPhoneBookItem, result.Data as PhoneNumberItem);

            if (result.Data is PhoneNumberItem numberItem)
            {
                _selectedPhoneNumber = numberItem;
                IsCalledByContact = true;
                await GetCallBackInfo(_selectedPhoneNumber.Number);
            }

        }
    }
    #endregion    
}
