/*
 * Backs a Blazor form that creates a new referral code or edits an existing one, using delegates
 * that the parent component supplies. Each value given to the code is cleaned, cancels the
 * previous availability lookup and starts a new one. The result of that lookup decides whether the
 * form can be submitted. On start, an existing invitation code fills in the title, code and
 * scheme. Submitting calls the edit or the create delegate and shows a toast when it succeeds.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Referral;

public partial class NewReferralCode
{
    /// <summary>
    /// Holds only text that has already passed through CleanText in the setter.
    /// </summary>
    string _newCode = string.Empty;

    [Parameter]
    public InvitationCode SelectedInvitationCode { get; set; }

    [Parameter]
    public List<CommissionScheme> Schemes { get; set; }

    [Parameter]
    public Func<string, CancellationTokenSource, Task<ApiResponseBase<QueryAvailabilityResponse>>> QueryCodeAvailability { get; set; }

    [Parameter]
    public Func<bool> BackToOverview { get; set; }

    [Parameter]
    public Func<string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>> SubmitNewCode { get; set; }

    [Parameter]
    public Func<Guid, string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>> EditExistedCode { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public CommissionScheme SelectedScheme { get; set; }

    [Parameter]
    public string ShortUrl { get; set; }

    [Parameter]
    public string NewCode
    {
        get
        {
            return _newCode;
        }

        set
        {
            // Trim it if new character has been entered
            _newCode = CleanText(value);

            //Cancel querying operation if user enters new text
            if (QueryCancellationToken.Token.CanBeCanceled)
            {
                // Each lookup gets its own source, so this cancels only the most recent query.
                QueryCancellationToken.Cancel();
            }

            if (string.IsNullOrEmpty(_newCode))
            {
                // An empty code is treated as available so that no "unavailable" state shows, but
                // SubmitValidation still fails because the code is empty.
                IsAvailable = true;
            }
            else
            {
                IsAvailable = false;
                // The task is not awaited, so the lookup runs in the background and refreshes the
                // UI itself through StateHasChanged.
                AvailabilityQueryAction().ConfigureAwait(false);
            }
        }
    }

    public bool SubmitValidation => !string.IsNullOrEmpty(NewCode) && IsAvailable;

    [Inject]
    ToastUtil ToastUtil { get; set; }

    CancellationTokenSource QueryCancellationToken { get; set; } = new();

    public bool IsQuerying { get; private set; }

    bool IsAvailable { get; set; } = false;

    ApiResponseBase<NewReferralCodeResponse> Response { get; set; } = new() { Success = true };

    protected override void OnInitialized()
    {
        base.OnInitialized();

        if (SelectedInvitationCode != null)
        {
            Title = SelectedInvitationCode.Title;
            // Goes through the setter, so the code is cleaned and its availability is checked.
            NewCode = SelectedInvitationCode.Code ?? string.Empty;

            // If the code has no commission type or no scheme Id matches, SelectedScheme keeps its
            // parameter value.
            var schemeIndex = Schemes.FindIndex(s => SelectedInvitationCode.CommissionType != null && s.Id == SelectedInvitationCode.CommissionType.Id);
            if (schemeIndex >= 0)
            {
                SelectedScheme = Schemes[schemeIndex];
            }
        }
        else if (Schemes.Count > 0)
        {
            SelectedScheme = Schemes[0];
        }
    }

    async Task AvailabilityQueryAction()
    {
        // An unchanged existing code belongs to this entry, so it counts as available without a
        // query.
        if (SelectedInvitationCode != null && SelectedInvitationCode.Code == _newCode)
        {
            IsAvailable = true;
            return;
        }

        QueryCancellationToken = new CancellationTokenSource();
        IsQuerying = true;
        StateHasChanged();

        var res = await QueryCodeAvailability(_newCode, QueryCancellationToken);

        IsQuerying = false;

        // On a failed call, IsAvailable stays false from the setter, so submitting stays blocked.
        if (res.Success)
        {
            IsAvailable = res.Data.IsAvailable;
        }

        StateHasChanged();
    }

    async Task OnSubmitButtonClicked()
    {
        if (string.IsNullOrEmpty(Title))
        {
            // A blank title falls back to the code itself.
            Title = _newCode;
        }

        if (SelectedInvitationCode != null)
        {
            Response = await EditExistedCode(SelectedInvitationCode.Id, Title, _newCode, SelectedScheme);

            if (Response.Success)
            {
                ToastUtil.ShowSingleLineSuccess(string.Format(ReferralResource.EditSuccessMessage, Title));
            }
        }
        else
        {
            Response = await SubmitNewCode(Title, _newCode, SelectedScheme);

            if (Response.Success)
            {
                ToastUtil.ShowSingleLineSuccess(string.Format(ReferralResource.AddSuccessMessage, Title));
            }
        }
    }

    void OnBackButtonClicked()
    {
        BackToOverview();
    }

    void OnBlur()
    {
        if (NewCode.EndsWith('-'))
        {
            // Assigning through the setter cleans the text again and starts a new availability
            // check.
            NewCode = NewCode.Substring(0, NewCode.Length - 1);
        }
    }

    bool CheckIfNotCodeIsAvailable()
    {
        // Reports "not available" only after a lookup has finished for a non-empty code.
        return !IsQuerying && !IsAvailable && !string.IsNullOrEmpty(NewCode);
    }

    string CleanText(string code)
    {
        var result = code.ToLower();
        // For example, "Ab C_d--" is lowered to "ab c_d--". Then the space and underscore are
        // removed, because they are neither letters, digits nor hyphens, which gives "abcd--".
        result = code.Where(c => !char.IsLetterOrDigit(c) && c != '-').Aggregate(result, (current, c) => current.Replace(c.ToString(), string.Empty));
        result = result.Replace(" ", string.Empty);
        // Removes just one leading hyphen per call.
        result = result.StartsWith('-') ? result.Substring(1, result.Length - 1) : result;
        // Shortens a trailing double hyphen to one, so "abcd--" becomes "abcd-".
        result = result.EndsWith("--") ? result.Substring(0, result.Length - 1) : result;
        return result;
    }
}
