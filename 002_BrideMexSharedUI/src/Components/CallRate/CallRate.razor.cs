/*
 * Backs a Razor component that looks up call rates either by destination country or by phone
 * number, with an optional currency. On initialization it fetches the country list through the
 * supplied delegate. After that, each input change clears the error, picks the lookup mode, and,
 * when a country or phone number is present, calls the rate delegate while toggling the loading
 * and result flags. Country lookups fill a list and phone lookups keep a single rate, while
 * failures go into fields the markup can read.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallRate
{
    public partial class CallRate
    {
        [Parameter] public int MinimumQueryLengthToSearchCountry { get; set; } = 2;
        [Parameter] public int MinimumQueryLengthToSearchCurrency { get; set; } = 1;
        /// <summary>
        /// Takes the country code, phone number and currency code in that order. In phone mode the
        /// country argument is null; otherwise the phone argument is null.
        /// </summary>
        [Parameter] public Func<string, string, string, Task<ApiResponseBase<List<CallRateModel>>>> GetCallRateList { get; set; }
        [Parameter] public Func<Task<ApiResponseBase<List<CountryModel>>>> GetAllCountryList { get; set; }
        public CallRateInputModel InputModel { get; private set; } = new();
        
        private List<CountryModel> _countryList = new();
        private List<CallRateModel> _callRateList = new();
        private bool _isLoaded = true;
        private bool _isInitialed;
        /// <summary>
        /// Stays null until the first input change. It is true when no country is chosen but a
        /// phone number is typed.
        /// </summary>
        private bool? _isPhoneNumberResultMode;
        private BrideMex.Account.Domain.Models.CallRate.CallRateModel _phoneNumberCallRate;
        private bool _showResult;
        private Error _error = new();
        private bool _unknownError = false;

        [Inject] private IBaseInfoServices BaseInfo { get; set; }
        [Inject] private ILogger<CallRate> Logger { get; set; }

        protected override async Task OnInitializedAsync()
        {
            _unknownError = false;

            await LoadCountryList();

            _isInitialed = true;
        }
        private async Task LoadCountryList()
        {
            var response = await GetAllCountryList();

            if (response.Success)
            {
                _countryList = response.Data;
            }
        }
        private async Task CheckCallRate()
        {
            try
            {
                var response = await GetCallRateList(_isPhoneNumberResultMode == true ? null : InputModel.Country?.Code,
                                                 _isPhoneNumberResultMode == true ? InputModel.PhoneNumber : null,
                                                InputModel.Currency?.Code);
                if (response.Success)
                {
                    // CheckCallRate is called only after CallRateInputChangeCallback assigns the
                    // mode, so Value has been set.
                    if (_isPhoneNumberResultMode.Value)
                    {
                        // Only the first returned rate is kept for a phone lookup, or null if the
                        // list is empty.
                        _phoneNumberCallRate = response.Data.FirstOrDefault();
                    }
                    else
                    {
                        _callRateList = response.Data;
                    }
                }
                else
                {
                    _error = response.Error;
                }
            }catch(Exception ex)
            {
                // Exceptions set this flag rather than _error, so _error keeps the reset value
                // from the callback.
                _unknownError = true;
                Logger.LogError(ex, "Error in loading call rate");
            }
        }
        private async Task CallRateInputChangeCallback(CallRateInputModel inputModel)
        {
            // A failure from the previous lookup is cleared before the new one runs.
            _error = new();
            InputModel = inputModel;
            _isPhoneNumberResultMode = InputModel.Country == null && !string.IsNullOrWhiteSpace(InputModel.PhoneNumber);

            // With neither a country nor a phone number, the result area is hidden and no request
            // is made.
            if (InputModel.Country == null && string.IsNullOrWhiteSpace(InputModel.PhoneNumber))
            {
                _showResult = false;
                return;
            }
            // _isLoaded is false only while the request runs. Because CheckCallRate catches
            // exceptions, execution reaches the reset afterwards.
            _isLoaded = false;
            _showResult = true;
            await CheckCallRate();
            _isLoaded = true;
        }
    }
}
