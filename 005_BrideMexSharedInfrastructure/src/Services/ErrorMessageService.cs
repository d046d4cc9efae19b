/*
 * Supplies error message texts by code from an in-memory dictionary that is filled on first use.
 * GetMessageAsync loads the list once under a lock. It first tries the error-messages client for
 * en-US; when that fails, it uses the copy kept in platform storage under the "ErrorMessages" key,
 * and each successful client load refreshes that stored copy. Lookups fall back from the exact
 * code, to a generic code built from the code's last three characters, and finally to the default
 * message.
 */
using BrideMex.Account.Application.Services;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Account.Domain.Enums;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BrideMex.Shared.Infrastructure.Services
{
    public class ErrorMessageService : IErrorMessageService
    {
        private readonly IErrorMessagesClient _errorMessagesClient;
        private readonly IPlatformStorageService _localStorage;
        private readonly ILogger<ErrorMessageService> _logger;
        private readonly ClientType _clientType;

        /// <summary>
        /// Code-to-text cache. An empty cache means nothing is loaded, so a load that yields no
        /// entries leaves later calls trying again.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _errorMessageList;

        public ErrorMessageService(IErrorMessagesClient errorMessagesClient, IPlatformStorageService localStorage, ILogger<ErrorMessageService> logger, ClientType clientType)
        {
            _errorMessagesClient = errorMessagesClient;
            _localStorage = localStorage;
            _logger = logger;
            _clientType = clientType;
            _errorMessageList = new ConcurrentDictionary<string, string>();
        }

        public async ValueTask<string> GetMessageAsync(string code, IDictionary<string, string> defaultValue)
        {
            // Double-checked load: the second IsEmpty check inside the lock stops callers that
            // waited on the semaphore from loading again after another caller has filled the
            // dictionary.
            if (_errorMessageList.IsEmpty)
            {
                try
                {
                    await _loadErrorMessagesLocker.WaitAsync();
                    if (_errorMessageList.IsEmpty)
                    {
                        await GetErrorMessageListAsync();
                    }
                }
                finally
                {
                    _loadErrorMessagesLocker.Release();
                }
            }
            if (_errorMessageList.TryGetValue(code, out var message))
            {
                return ReplaceErrorValues(message, defaultValue);
            }
            // The code must have at least three characters or the range throws; for example,
            // "12_345_678" falls back to "00_000_678".
            if (_errorMessageList.TryGetValue("00_000_" + code[^3..], out var message2))
            {
                return ReplaceErrorValues(message2, defaultValue);
            }
            if (_errorMessageList.TryGetValue("default_error_message", out var message3))
            {
                // The default message is returned without placeholder substitution.
                return message3 ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// This lock is static, so every instance shares one load lock even though each instance
        /// has its own dictionary.
        /// </summary>
        private static readonly SemaphoreSlim _loadErrorMessagesLocker = new SemaphoreSlim(1, 1);

        public async Task<IDictionary<string, string>> GetErrorMessageListAsync()
        {
            try
            {
                var response = await _errorMessagesClient.ErrorMessagesAsync(_clientType, "en-US");
                // An unsuccessful response is not logged; it falls through to the stored copy
                // below.
                if (response.Success)
                {
                    // Store the fetched error messages
                    ResetErrorMessageDictionary(response.Data);
                    _localStorage.Set("ErrorMessages", response.Data);
                    return response.Data;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while getting error messages");
            }
            try
            {
                // Check if we have stored error messages in local storage
                if (_localStorage.ContainsKey("ErrorMessages"))
                {
                    var storedErrorMessages = _localStorage.Get("ErrorMessages", new Dictionary<string, string>());
                    if (storedErrorMessages.Any())
                    {
                        ResetErrorMessageDictionary(storedErrorMessages);
                    }
                    // The stored dictionary is returned even when it is empty, and in that case
                    // the cache stays empty.
                    return storedErrorMessages;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while getting stored error messages");
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Replaces the cache contents by clearing the dictionary and then adding each stored
        /// entry.
        /// </summary>
        private void ResetErrorMessageDictionary(Dictionary<string, string> storedErrorMessages)
        {
            _errorMessageList.Clear();
            foreach (var item in storedErrorMessages)
            {
                _errorMessageList.TryAdd(item.Key, item.Value);
            }
        }

        private string ReplaceErrorValues(string message, IDictionary<string, string> values)
        {
            if (values == null || message == null) return message ?? string.Empty;
            foreach (var item in values)
            {
                message = message.Replace("__" + item.Key + "__", item.Value);
            }
            return message;
        }
    }
}
