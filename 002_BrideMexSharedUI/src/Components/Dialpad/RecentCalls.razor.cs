/*
 * Backs a Blazor component that lists the user's recent calls grouped by month and places calls
 * from that list. On initialization it awaits the parent-supplied GetRecentCalls delegate, sorts
 * the history newest first and groups it by a month label computed in the user's time zone.
 * Failures are recorded in Error and the UnknownError and ShowErrorMessage flags rather than
 * thrown. MakeSipCall awaits the CheckCallPermissions delegate and calls MakeSipCallFunc only when
 * that returns null, so the parent must supply all three delegates.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Enums;
using BrideMex.SharedUI.Extensions;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Domain.Enums;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Account.Application.Common.Extensions;

namespace BrideMex.SharedUI.Components.Dialpad
{
    public partial class RecentCalls
    {
        private const string IncomingCallIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M6.25001 19.65C6.00001 19.65 5.78767 19.5623 5.61301 19.387C5.43767 19.2123 5.35001 19 5.35001 18.75V10.9C5.35001 10.6833 5.42067 10.504 5.56201 10.362C5.70401 10.2207 5.88334 10.15 6.10001 10.15C6.31667 10.15 6.49601 10.2207 6.63801 10.362C6.77934 10.504 6.85001 10.6833 6.85001 10.9V17.1L18.2 5.74999C18.3333 5.61665 18.5 5.54999 18.7 5.54999C18.9 5.54999 19.075 5.62499 19.225 5.77499C19.375 5.92499 19.45 6.10399 19.45 6.31199C19.45 6.52065 19.375 6.69165 19.225 6.82499L7.90001 18.15H14.1C14.3167 18.15 14.496 18.2207 14.638 18.362C14.7793 18.504 14.85 18.6833 14.85 18.9C14.85 19.1167 14.7793 19.296 14.638 19.438C14.496 19.5793 14.3167 19.65 14.1 19.65H6.25001Z\" />\n    </svg>";

        private const string OutgoingCallIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M4.87499 19.125C4.72499 18.975 4.64999 18.8 4.64999 18.6C4.64999 18.4 4.72499 18.225 4.87499 18.075L16.2 6.75H9.99999C9.78333 6.75 9.60433 6.679 9.46299 6.537C9.32099 6.39567 9.24999 6.21667 9.24999 6C9.24999 5.78333 9.32099 5.60433 9.46299 5.463C9.60433 5.321 9.78333 5.25 9.99999 5.25H17.85C18.1 5.25 18.3127 5.33733 18.488 5.512C18.6627 5.68733 18.75 5.9 18.75 6.15V14C18.75 14.2167 18.6793 14.3957 18.538 14.537C18.396 14.679 18.2167 14.75 18 14.75C17.7833 14.75 17.604 14.679 17.462 14.537C17.3207 14.3957 17.25 14.2167 17.25 14V7.8L5.89999 19.15C5.76666 19.2833 5.59999 19.35 5.39999 19.35C5.19999 19.35 5.02499 19.275 4.87499 19.125Z\" />\n    </svg>";

        [Parameter]
        public string ListHeightStyle { get; set; } = string.Empty;

        /// <summary>
        /// Invoked once in OnInitializedAsync without a null check, so a missing parameter throws
        /// inside the try there and ends up as UnknownError.
        /// </summary>
        [Parameter] public Func<Task<ApiResponseBase<List<CallHistoryModel>>>> GetRecentCalls { get; set; }
        /// <summary>
        /// Receives the video flag from MakeSipCall. A null result allows the call; any non-null
        /// Error blocks it and is stored in Error.
        /// </summary>
        [Parameter] public Func<bool, Task<Error>> CheckCallPermissions { get; set; }
        /// <summary>
        /// Gets the dialed number and video flag exactly as MakeSipCall received them.
        /// </summary>
        [Parameter] public Func<string, bool, Task> MakeSipCallFunc { get; set; }

        [Inject] private ILogger<RecentCalls> Logger { get; set; }
        [Inject] private IBaseInfoServices BaseInfo { get; set; }

        /// <summary>
        /// Derived from Recents and rebuilt only during initialization.
        /// </summary>
        private List<RecentGroup> DisplayedRecentGroupList { get; set; } = new List<RecentGroup>();

        private Error Error { get; set; } = new Error();

        private List<CallHistoryModel> Recents { get; set; } = new List<CallHistoryModel>();

        private bool UnknownError { get; set; }

        private bool ShowErrorMessage { get; set; }

        private string Search { get; set; } = string.Empty;

        /// <summary>
        /// Starts true so the component begins in a loading state.
        /// </summary>
        private bool IsLoading { get; set; } = true;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Both flags are reset before the request.
                UnknownError = false;
                ShowErrorMessage = false;
                var recents = await GetRecentCalls();

                if (recents.Success)
                {
                    Recents = recents.Data;
                    // Sorting before grouping matters because GroupBy keeps the first-seen order
                    // of keys and the order of elements. Groups therefore come out newest month
                    // first, with calls inside each group also newest first. The key is the start
                    // date converted to the user's time zone, and keys are compared
                    // case-insensitively. For a user east of UTC, a call at 23:30 UTC on the last
                    // day of a month can land in the next month's group.
                    DisplayedRecentGroupList = Recents.OrderByDescending(x => x.StartDate)
                                            .GroupBy(contact => contact.StartDate.ToTimeZone(BaseInfo.UserTimeZone).ToFullMonthFormat(), StringComparer.OrdinalIgnoreCase)
                                            .Select(group => new RecentGroup(group.Key, group.ToList()))
                                            .ToList();
                }
                else
                {
                    // On a reported failure, Recents and the groups stay empty lists and Error
                    // holds the response's error.
                    ShowErrorMessage = true;
                    Error = recents.Error;
                }
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Couldn't get last recent call.");
            }

            // This sits outside the try, so loading ends after success, a reported failure or an
            // exception.
            IsLoading = false;
        }

        protected async Task MakeSipCall(string dialedNumber, bool videoCall)
        {
            // Only ShowErrorMessage is cleared; an UnknownError set by an earlier failure stays
            // set.
            ShowErrorMessage = false;

            // This await is outside the try, so an exception from the permission check reaches the
            // caller instead of being logged.
            var permissionError = await CheckCallPermissions(videoCall);
            if (permissionError != null)
            {
                ShowErrorMessage = true;
                Error = permissionError;
                return;
            }

            try
            {
                // Exceptions from the dial delegate are logged and set UnknownError instead of
                // propagating.
                await MakeSipCallFunc(dialedNumber, videoCall);
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in making SIP call");
            }
        }
    }
}
