/*
 * Renders the calls page as a hand-built Blazor render tree: a dialpad on the left and, on the
 * right, either tabs of recent calls and contacts or the detail view of one chosen contact. The
 * component does no calling itself. It hands child components delegates that reach the injected
 * services, so dialing, rate lookup, call history, balance and the device and permission checks
 * all run through the methods here. The selected contact is the one piece of state that changes
 * the layout: ContactList sets it and ContactDetail's back action clears it. Two index properties
 * keep each tab set's chosen tab across renders.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Common.SubMenu;
using BrideMex.SharedUI.Components.Contact;
using BrideMex.SharedUI.Components.Dialpad;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;
using Fluxor;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Dashboard;

namespace BrideMex.SharedUI.Pages.Calls;

/// <summary>
/// The page answers the relative route "calls/call" and is guarded by the authorization policy
/// named "ALL"; the constant is protected so derived pages can reuse the same path.
/// </summary>
[Route(ROUTE)]
[Authorize(Policy = "ALL")]
public class Call : ComponentBase
{
    protected const string ROUTE = "calls/call";
    /// <summary>
    /// The injected services are set by Blazor's dependency injection before the first render, so
    /// the delegate methods below can use them without null checks of their own.
    /// </summary>
    [Inject] private ICallService CallService { get; set; }
    [Inject] private IWebSipService WebSipService { get; set; }
    [Inject] private IState<ProfileState> ProfileState { get; set; }
    [Inject] private IPlatformRatesService PlatformRatesService { get; set; }
    [Inject] private PermissionsUtil PermissionsUtil { get; set; }
    [Inject] private DeviceUtil DeviceUtil { get; set; }
    [Inject] private IUserInfoService UserInfoService { get; set; }

    /// <summary>
    /// Selected tab of the wide tab set, whose panels are Recent (0) and Contacts (1). It is passed
    /// back as ActivePanelIndex on every render, so the tab survives re-renders. For example, after
    /// leaving a contact's detail view, index 1 brings the user back to Contacts.
    /// </summary>
    private int ActiveIndex { get; set; }
    /// <summary>
    /// Selected tab of the mini tab set, whose panels are ordered differently: Dialpad (0), Recent
    /// (1), Contacts (2). It is therefore kept apart from ActiveIndex, because index 1 means
    /// Contacts in one set and Recent in the other.
    /// </summary>
    private int ActiveIndexOnMobileSize { get; set; }
    /// <summary>
    /// When non-null, the right-hand paper shows ContactDetail in place of both tab sets; null
    /// restores the tabs.
    /// </summary>
    private GetUserContactsResultDto _selectedContact;

    /// <summary>
    /// Twelve keypad tones; the render loop emits one audio element per entry, so the order here is
    /// the order of those elements in the page.
    /// </summary>
    private static readonly string[] DtmfTones =
        { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "pound", "star" };

    /// <summary>
    /// Called with a contact from either ContactList and with null from ContactDetail's back
    /// action. Because both callbacks are created with this component as receiver, Blazor
    /// re-renders the page after each call, and that re-render swaps the view.
    /// </summary>
    private void OnContactSelected(GetUserContactsResultDto contact)
    {
        _selectedContact = contact;
    }

    /// <summary>
    /// Forwards the number list and optional currency unchanged to the rates service. A null
    /// currency is passed through as null, so any default currency is left to that service.
    /// </summary>
    private Task<ApiResponseBase<List<CallRateModel>>> GetCallRatesAsync(List<string> phoneNumberList,
        string currency = null)
    {
        return PlatformRatesService.GetCallRateListByNumbers(phoneNumberList, currency);
    }

    /// <summary>
    /// The dialed text is normalized by PhoneUtil before it reaches the SIP service, so children
    /// may pass numbers in whatever form the user typed; the flag chooses a video call over an
    /// audio-only one.
    /// </summary>
    private Task MakeSipCallAsync(string dialedNumber, bool videoCall)
    {
        return WebSipService.Call(PhoneUtil.NormalizePhoneNumber(dialedNumber), videoCall);
    }

    /// <summary>
    /// Passed as a delegate to Dialpad and RecentCalls, so each child fetches the history when it
    /// chooses rather than this page loading it up front.
    /// </summary>
    private async Task<ApiResponseBase<List<CallHistoryModel>>> GetRecentCallsAsync()
    {
        return await CallService.GetLastCallHistory();
    }

    private void OnTabChanged(int position)
    {
        ActiveIndex = position;
    }

    private void OnTabChangedOnMobileSize(int position)
    {
        ActiveIndexOnMobileSize = position;
    }

    /// <summary>
    /// Returns the first failed check as an Error, or null when every check passes. The order is
    /// audio devices, then microphone permission, and only for video, camera devices, then camera
    /// permission. For example, an audio call with a microphone present and permitted returns null
    /// without ever checking the camera.
    /// </summary>
    private async Task<Error> CheckPermissions(bool videoCall)
    {
        if (!await DeviceUtil.CheckAudioDevicesExistence())
        {
            return new Error(AlertType.Error, DialpadResource.NoDeviceFound,
                DialpadResource.NoMicrophoneOrSpeaker, false);
        }

        if (!await PermissionsUtil.IsMicrophonePermissionGranted())
        {
            return new Error(AlertType.Error, DialpadResource.MicrophoneNotPermitted,
                DialpadResource.MicrophoneNotPermittedDescription, false);
        }

        // An audio-only call needs nothing beyond the microphone, so it stops here before any
        // camera check.
        if (!videoCall) return null;
        if (!await DeviceUtil.CheckCameraDevicesExistence())
        {
            return new Error(AlertType.Error, DialpadResource.NoDeviceFound, DialpadResource.CameraIsNotExist,
                false);
        }

        if (!await PermissionsUtil.IsCameraPermissionGranted())
        {
            return new Error(AlertType.Error, DialpadResource.CameraNotPermitted,
                DialpadResource.CameraNotPermittedDescription, false);
        }

        return null;
    }

    /// <summary>
    /// Balance lookup handed only to the two Dialpad instances; the recent-call and contact views
    /// never receive it.
    /// </summary>
    private async Task<ApiResponseBase<BalanceModel>> GetBalanceInfo()
    {
        return await UserInfoService.GetBalanceAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // DashboardWrapper receives the whole page as its Body fragment; the sequence numbers are
        // fixed literals so Blazor's diffing can match frames between renders.
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddComponentParameter(1, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenComponent<CallsMenu>(4);
            body.CloseComponent();

            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "page-container");
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "dash-content");
            body.OpenElement(10, "div");
            body.AddAttribute(11, "class", "d-flex");
            body.OpenElement(12, "div");
            body.AddAttribute(13, "class", "app__content--inner");

            // Each tone gets an audio element with id "audio-" plus the tone, for example
            // "audio-pound", whose source file name ends in "_pound.wav". The loop reuses sequence
            // numbers 14 to 16 for every element, as is usual for repeated content.
            foreach (var tone in DtmfTones)
            {
                body.OpenElement(14, "audio");
                body.AddAttribute(15, "id", "audio-" + tone);
                body.AddAttribute(16, "src", "/dtmf/audiocheck.net_dtmf_" + tone + ".wav");
                body.CloseElement();
            }

            // This row holds the two papers side by side: the dialpad on the left and the recent,
            // contacts or detail view on the right.
            body.OpenElement(17, "div");
            body.AddAttribute(18, "class", "d-flex call my-6");

            body.OpenComponent<MudBlazor.MudPaper>(19);
            body.AddComponentParameter(20, "Elevation", 0);
            body.AddComponentParameter(21, "Square", false);
            body.AddComponentParameter(22, "Class", "call__dialpad mr-1");
            body.AddComponentParameter(23, "ChildContent", (RenderFragment)(paper =>
            {
                // The wide-layout dialpad receives all five delegates, so it can check
                // permissions, dial, read history and balance, and look up rates.
                paper.OpenComponent<Dialpad>(24);
                paper.AddComponentParameter(25, "MakeSipCallFunc", new System.Func<string, bool, Task>(MakeSipCallAsync));
                paper.AddComponentParameter(26, "CheckCallPermissions", new System.Func<bool, Task<Error>>(CheckPermissions));
                paper.AddComponentParameter(27, "GetRecentCalls",
                    new System.Func<Task<ApiResponseBase<List<CallHistoryModel>>>>(GetRecentCallsAsync));
                paper.AddComponentParameter(28, "GetBalanceInfo",
                    new System.Func<Task<ApiResponseBase<BalanceModel>>>(GetBalanceInfo));
                paper.AddComponentParameter(29, "GetCallRatesFunc",
                    new System.Func<List<string>, string, Task<ApiResponseBase<List<CallRateModel>>>>(GetCallRatesAsync));
                paper.CloseComponent();
            }));
            body.CloseComponent();

            body.OpenComponent<MudBlazor.MudPaper>(31);
            body.AddComponentParameter(32, "Elevation", 0);
            body.AddComponentParameter(33, "Square", false);
            body.AddComponentParameter(34, "Class", "call__recent");
            body.AddComponentParameter(35, "ChildContent", (RenderFragment)(paper =>
            {
                // The early return after ContactDetail means neither tab set is emitted while a
                // contact is shown. Their selected indices stay in the fields, so the same tabs
                // come back when the contact is cleared.
                if (_selectedContact != null)
                {
                    paper.OpenComponent<ContactDetail>(36);
                    paper.AddComponentParameter(37, "Contact", _selectedContact);
                    // The user's own phone number comes from the Fluxor profile state as it stands
                    // at this render.
                    paper.AddComponentParameter(38, "PrimaryPhoneNumber", ProfileState.Value.Phone);
                    paper.AddComponentParameter(39, "GetCallRatesFunc",
                        new System.Func<List<string>, string, Task<ApiResponseBase<List<CallRateModel>>>>(GetCallRatesAsync));
                    paper.AddComponentParameter(40, "MakeSipCallFunc", new System.Func<string, bool, Task>(MakeSipCallAsync));
                    paper.AddComponentParameter(41, "CheckCallPermissions", new System.Func<bool, Task<Error>>(CheckPermissions));
                    // Back clears the selection through OnContactSelected(null), which triggers
                    // the re-render that brings the tabs back.
                    paper.AddComponentParameter(42, "BackPressed",
                        EventCallback.Factory.Create(this, () => OnContactSelected(null)));
                    paper.CloseComponent();
                    return;
                }

                // Wide tab set. ActivePanelIndexChanged and ActivePanelIndex together form a
                // two-way binding on ActiveIndex, so a tab click is stored and the next render
                // passes the same index back.
                paper.OpenComponent<MudBlazor.MudTabs>(43);
                paper.AddComponentParameter(44, "Class", "dialpad-tabs mt-4");
                paper.AddComponentParameter(45, "Elevation", 0);
                paper.AddComponentParameter(46, "Rounded", true);
                paper.AddComponentParameter(47, "Centered", true);
                paper.AddComponentParameter(48, "HideSlider", true);
                paper.AddComponentParameter(49, "PanelClass", "pa-6");
                paper.AddComponentParameter(50, "AlwaysShowScrollButtons", false);
                paper.AddComponentParameter(51, "MinimumTabWidth", "125px");
                paper.AddComponentParameter(52, "ActivePanelIndexChanged",
                    EventCallback.Factory.Create<int>(this, OnTabChanged));
                paper.AddComponentParameter(53, "ActivePanelIndex", ActiveIndex);
                paper.AddComponentParameter(54, "ChildContent", (RenderFragment)(tabs =>
                {
                    tabs.OpenComponent<MudBlazor.MudTabPanel>(55);
                    tabs.AddComponentParameter(56, "Text", "Recent");
                    tabs.AddComponentParameter(57, "Class", "pa-4");
                    tabs.AddComponentParameter(58, "ChildContent", (RenderFragment)(panel =>
                    {
                        // RecentCalls gets dialing and permission delegates, so a call can start
                        // straight from a history entry through the same normalization and checks
                        // as the dialpad.
                        panel.OpenComponent<RecentCalls>(59);
                        panel.AddComponentParameter(60, "GetRecentCalls",
                            new System.Func<Task<ApiResponseBase<List<CallHistoryModel>>>>(GetRecentCallsAsync));
                        panel.AddComponentParameter(61, "MakeSipCallFunc", new System.Func<string, bool, Task>(MakeSipCallAsync));
                        panel.AddComponentParameter(62, "CheckCallPermissions", new System.Func<bool, Task<Error>>(CheckPermissions));
                        panel.AddComponentParameter(63, "ListHeightStyle", "dialpad__recent-calls-list-wrapper");
                        panel.CloseComponent();
                    }));
                    tabs.CloseComponent();

                    tabs.OpenComponent<MudBlazor.MudTabPanel>(65);
                    tabs.AddComponentParameter(66, "Text", "Contacts");
                    tabs.AddComponentParameter(67, "Class", "pa-4");
                    tabs.AddComponentParameter(68, "ChildContent", (RenderFragment)(panel =>
                    {
                        // Picking a contact here sets _selectedContact, and the re-render replaces
                        // this whole paper's content with ContactDetail.
                        panel.OpenComponent<ContactList>(69);
                        panel.AddComponentParameter(70, "ListHeightStyle", "dialpad__contact-list-wrapper");
                        panel.AddComponentParameter(71, "SelectedContact",
                            EventCallback.Factory.Create<GetUserContactsResultDto>(this, contact => OnContactSelected(contact)));
                        panel.CloseComponent();
                    }));
                    tabs.CloseComponent();
                }));
                paper.CloseComponent();

                // Mini tab set, emitted on every render alongside the wide one. It adds a Dialpad
                // panel first and binds to ActiveIndexOnMobileSize, so its selection is
                // independent of the wide set.
                paper.OpenComponent<MudBlazor.MudTabs>(73);
                paper.AddComponentParameter(74, "Class", "dialpad-tabs__mini mt-4");
                paper.AddComponentParameter(75, "Elevation", 0);
                paper.AddComponentParameter(76, "Rounded", true);
                paper.AddComponentParameter(77, "Centered", true);
                paper.AddComponentParameter(78, "HideSlider", true);
                paper.AddComponentParameter(79, "PanelClass", "pa-6");
                paper.AddComponentParameter(80, "AlwaysShowScrollButtons", false);
                paper.AddComponentParameter(81, "MinimumTabWidth", "125px");
                paper.AddComponentParameter(82, "ActivePanelIndexChanged",
                    EventCallback.Factory.Create<int>(this, OnTabChangedOnMobileSize));
                paper.AddComponentParameter(83, "ActivePanelIndex", ActiveIndexOnMobileSize);
                paper.AddComponentParameter(84, "ChildContent", (RenderFragment)(tabs =>
                {
                    tabs.OpenComponent<MudBlazor.MudTabPanel>(85);
                    tabs.AddComponentParameter(86, "Text", "Dialpad");
                    tabs.AddComponentParameter(87, "Class", "pa-4");
                    tabs.AddComponentParameter(88, "ChildContent", (RenderFragment)(panel =>
                    {
                        // The second Dialpad is wrapped in its own div and given the same
                        // delegates as the wide-layout one, so dialing behaves the same from
                        // either layout.
                        panel.OpenElement(89, "div");
                        panel.AddAttribute(90, "class", "dialpad-tabs__dialpad-content");
                        panel.OpenComponent<Dialpad>(91);
                        panel.AddComponentParameter(92, "CheckCallPermissions", new System.Func<bool, Task<Error>>(CheckPermissions));
                        panel.AddComponentParameter(93, "MakeSipCallFunc", new System.Func<string, bool, Task>(MakeSipCallAsync));
                        panel.AddComponentParameter(94, "GetRecentCalls",
                            new System.Func<Task<ApiResponseBase<List<CallHistoryModel>>>>(GetRecentCallsAsync));
                        panel.AddComponentParameter(95, "GetBalanceInfo",
                            new System.Func<Task<ApiResponseBase<BalanceModel>>>(GetBalanceInfo));
                        panel.AddComponentParameter(96, "GetCallRatesFunc",
                            new System.Func<List<string>, string, Task<ApiResponseBase<List<CallRateModel>>>>(GetCallRatesAsync));
                        panel.CloseComponent();
                        panel.CloseElement();
                    }));
                    tabs.CloseComponent();

                    tabs.OpenComponent<MudBlazor.MudTabPanel>(98);
                    tabs.AddComponentParameter(99, "Text", "Recent");
                    tabs.AddComponentParameter(100, "Class", "pa-4");
                    tabs.AddComponentParameter(101, "ChildContent", (RenderFragment)(panel =>
                    {
                        // Same RecentCalls setup as in the wide set, with separate sequence
                        // numbers so the two instances stay distinct in the render tree.
                        panel.OpenComponent<RecentCalls>(102);
                        panel.AddComponentParameter(103, "GetRecentCalls",
                            new System.Func<Task<ApiResponseBase<List<CallHistoryModel>>>>(GetRecentCallsAsync));
                        panel.AddComponentParameter(104, "MakeSipCallFunc", new System.Func<string, bool, Task>(MakeSipCallAsync));
                        panel.AddComponentParameter(105, "CheckCallPermissions", new System.Func<bool, Task<Error>>(CheckPermissions));
                        panel.AddComponentParameter(106, "ListHeightStyle", "dialpad__recent-calls-list-wrapper");
                        panel.CloseComponent();
                    }));
                    tabs.CloseComponent();

                    tabs.OpenComponent<MudBlazor.MudTabPanel>(108);
                    tabs.AddComponentParameter(109, "Text", "Contacts");
                    tabs.AddComponentParameter(110, "Class", "pa-4");
                    tabs.AddComponentParameter(111, "ChildContent", (RenderFragment)(panel =>
                    {
                        // The same selection callback as the wide set's Contacts tab, so picking a
                        // contact in either layout opens the same detail view.
                        panel.OpenComponent<ContactList>(112);
                        panel.AddComponentParameter(113, "ListHeightStyle", "dialpad__contact-list-wrapper");
                        panel.AddComponentParameter(114, "SelectedContact",
                            EventCallback.Factory.Create<GetUserContactsResultDto>(this, contact => OnContactSelected(contact)));
                        panel.CloseComponent();
                    }));
                    tabs.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            body.CloseComponent();

            // These six closes match the six divs opened above, innermost first: the call row,
            // app__content--inner, the inner d-flex, dash-content, page-container, and the outer
            // d-flex. Removing one would leave the tree unbalanced.
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        // Closes DashboardWrapper, the only component opened on the outer builder; everything else
        // was built inside the Body fragment.
        builder.CloseComponent();
    }
}
