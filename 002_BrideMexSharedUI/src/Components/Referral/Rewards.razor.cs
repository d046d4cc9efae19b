/*
 * Shows a user's referral rewards and a withdrawal form in a Blazor component, with all data
 * access supplied by the parent as delegate parameters. On initialization it loads the user
 * profile, reward summary and commission settings one after another. When a call fails it keeps an
 * empty model and flags an error for the loading wrapper. RenderContent draws the unknown-error
 * alert, the rewards list or the withdraw form, depending on UnknownError and ViewMode. The child
 * components call back into GetRewards, GoToWithdrawComponent, Withdraw and
 * BackToRewardsListComponent, which update that state and re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Referral;

namespace BrideMex.SharedUI.Components.Referral
{
    public class Rewards : ComponentBase
    {
        /// <summary>
        /// The parent must set every delegate parameter. An unset one is null, and invoking it
        /// throws inside the try blocks, so it shows up as UnknownError.
        /// </summary>
        [Parameter]
        public Func<RewardFilter, Task<ApiResponseBase<PaginatedResponse<Reward>>>> GetRewardsAsync { get; set; } = null!;

        [Parameter]
        public Func<Task<ApiResponseBase<WebUserInfoModel>>> GetUserInfoAsync { get; set; } = null!;

        [Parameter]
        public Func<Task<ApiResponseBase<RewardsInfoResponse>>> GetRewardInfoAsync { get; set; } = null!;

        [Parameter]
        public Func<WithdrawRequest, Task<ApiResponseBase<WithdrawResponse>>> WithdrawAsync { get; set; } = null!;

        [Parameter]
        public Func<Task<ApiResponseBase<CommissionSettingResponse>>> GetCommissionSettingAsync { get; set; } = null!;

        [Inject]
        private IBaseInfoServices BaseInfo { get; set; } = null!;

        [Inject]
        private ILogger<Rewards> Logger { get; set; } = null!;

        /// <summary>
        /// LoadingWrapper shows this together with HasError; DisableError swaps it for an empty
        /// instance.
        /// </summary>
        private Error Error { get; set; } = new();

        private bool IsLoaded { get; set; }

        /// <summary>
        /// RenderContent draws by this value, which starts at the enum's default until a callback
        /// sets it.
        /// </summary>
        private RewardView ViewMode { get; set; }

        /// <summary>
        /// Exceptions and missing withdraw amounts set this flag, and it replaces the whole content
        /// with a retry alert. Failed API responses use HasError and Error instead.
        /// </summary>
        private bool UnknownError { get; set; } = false;

        private bool HasError { get; set; } = false;

        /// <summary>
        /// This stays null if an earlier call in LoadData throws before it is assigned, which is
        /// why GoToWithdrawComponent reads it with null-conditional access.
        /// </summary>
        private RewardsInfoResponse RewardsInfo { get; set; } = null!;

        private WebUserInfoModel UserProfile { get; set; } = null!;

        private CommissionSettingResponse CommissionSetting { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            // Resetting here matters because the retry alert re-invokes this method, so a retry
            // starts without the earlier flags.
            UnknownError = false;
            HasError = false;
            await LoadData();
        }

        protected async Task LoadData()
        {
            IsLoaded = false;
            try
            {
                // The three calls run in sequence. EnableError overwrites Error each time, so if
                // both user info and commission settings fail, only the commission error is shown,
                // while HasError stays true.
                var getUserInfo = await GetUserInfoAsync();
                if (getUserInfo.Success)
                {
                    UserProfile = getUserInfo.Data;
                }
                else
                {
                    EnableError(getUserInfo.Error);
                    UserProfile = new();
                }

                var getRewardsInfo = await GetRewardInfoAsync();
                if (getRewardsInfo.Success)
                {
                    RewardsInfo = getRewardsInfo.Data;
                }
                else
                {
                    EnableError(getRewardsInfo.Error);
                    RewardsInfo = new();
                }

                var getCommissionSetting = await GetCommissionSettingAsync();
                if (getCommissionSetting.Success)
                {
                    CommissionSetting = getCommissionSetting.Data;
                }
                else
                {
                    EnableError(getCommissionSetting.Error);
                    CommissionSetting = new();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error while loading data in rewards component");
                UnknownError = true;
            }
            // This runs after an exception too, so the wrapper stops showing the spinner and the
            // UnknownError alert can render.
            IsLoaded = true;
        }

        /// <summary>
        /// Wraps the parent delegate for RewardsList. On success it returns to the rewards view and
        /// clears errors. The response goes back to the list unchanged, or as the empty instance
        /// from the first line if the call throws.
        /// </summary>
        protected async Task<ApiResponseBase<PaginatedResponse<Reward>>> GetRewards(RewardFilter filter)
        {
            var response = new ApiResponseBase<PaginatedResponse<Reward>>();
            try
            {
                response = await GetRewardsAsync(filter);

                if (response.Success)
                {
                    ViewMode = RewardView.Rewards;
                    DisableError();
                }
                else
                    EnableError(response.Error);
                // An explicit re-render is needed because a child triggers this call, and the
                // changed state lives in this component.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in getting rewards");
                UnknownError = true;
            }
            return response;
        }

        protected bool GoToWithdrawComponent()
        {
            // RenderContent dereferences these values with .Value when drawing the withdraw view,
            // so any missing one blocks the switch and shows the retry alert instead.
            if (RewardsInfo?.Balance is null || CommissionSetting?.NetworkFeeInUserCurrency is null || CommissionSetting.MinimumAmountInUserCurrency is null)
            {
                UnknownError = true;
                StateHasChanged();
                return false;
            }
            ViewMode = RewardView.Withdraw;
            DisableError();
            UnknownError = false;
            StateHasChanged();
            return true;
        }

        protected bool BackToRewardsListComponent()
        {
            ViewMode = RewardView.Rewards;
            DisableError();
            StateHasChanged();
            return true;
        }

        /// <summary>
        /// A failed response leaves the withdraw view open and sets no error here. The Withdraw
        /// component receives the response to handle it.
        /// </summary>
        protected async Task<ApiResponseBase<WithdrawResponse>> Withdraw(decimal amount, string wallet)
        {
            var response = new ApiResponseBase<WithdrawResponse>();
            try
            {
                response = await WithdrawAsync(new WithdrawRequest { Amount = amount, WalletAddress = wallet });
                if (response.Success)
                {
                    ViewMode = RewardView.Rewards;
                    DisableError();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in getting rewards");
                UnknownError = true;
            }
            // This runs outside the try so the UnknownError alert also appears after an exception.
            StateHasChanged();
            return response;
        }

        private void DisableError()
        {
            HasError = false;
            Error = new();
        }

        private void EnableError(Error error)
        {
            HasError = true;
            Error = error;
        }

        /// <summary>
        /// The sequence numbers are fixed literals, as Blazor's diffing expects, and they continue
        /// into RenderContent without overlapping.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingWrapper>(0);
            builder.AddComponentParameter(1, "IsLoaded", IsLoaded);
            builder.AddComponentParameter(2, "HasError", HasError);
            builder.AddComponentParameter(3, "Error", Error);
            builder.AddComponentParameter(4, "Class", "rewards__spinner");
            // LoadingWrapper invokes RenderContent as a fragment, so the content is built from the
            // current state whenever the wrapper renders it.
            builder.AddAttribute(5, "ContentWrapper", (RenderFragment)RenderContent);
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            if (UnknownError)
            {
                builder.OpenComponent<Common.Alert.UnknownError>(6);
                // Retrying reruns OnInitializedAsync, which clears both error flags and reloads
                // all three data sources.
                builder.AddComponentParameter(7, "OnRetry", EventCallback.Factory.Create(this, OnInitializedAsync));
                builder.CloseComponent();
                return;
            }

            switch (ViewMode)
            {
                case RewardView.Rewards:
                    builder.OpenComponent<RewardsList>(8);
                    builder.AddComponentParameter(9, "GetRewardsAsync", (Func<RewardFilter, Task<ApiResponseBase<PaginatedResponse<Reward>>>>)GetRewards);
                    builder.AddComponentParameter(10, "RewardsInfo", RewardsInfo);
                    builder.AddComponentParameter(11, "GoToWithdrawComponent", (Func<bool>)GoToWithdrawComponent);
                    builder.CloseComponent();
                    break;
                case RewardView.Withdraw:
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "d-flex justify-center flex-grow-1");
                    builder.OpenComponent<Withdraw>(14);
                    builder.AddComponentParameter(15, "Balance", RewardsInfo.Balance);
                    // GoToWithdrawComponent opens this view only once these amounts are set.
                    builder.AddComponentParameter(16, "TradingFee", CommissionSetting.NetworkFeeInUserCurrency.Value);
                    builder.AddComponentParameter(17, "UserCulture", BaseInfo.UserCulture);
                    // The balance currency serves as both the currency symbol and the profile
                    // currency.
                    builder.AddComponentParameter(18, "UserCurrencySymbol", RewardsInfo.Balance.Currency);
                    builder.AddComponentParameter(19, "UserProfileCurrency", RewardsInfo.Balance.Currency);
                    builder.AddComponentParameter(20, "MinimumWithdrawAmount", CommissionSetting.MinimumAmountInUserCurrency.Value);
                    builder.AddComponentParameter(21, "WithdrawAsync", (Func<decimal, string, Task<ApiResponseBase<WithdrawResponse>>>)Withdraw);
                    builder.AddComponentParameter(22, "BackToRewards", (Func<bool>)BackToRewardsListComponent);
                    builder.CloseComponent();
                    builder.CloseElement();
                    break;
            }
        }
    }
}
