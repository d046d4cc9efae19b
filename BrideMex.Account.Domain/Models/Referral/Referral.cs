/*
 * Plain data shapes for referral earnings, per-invoice rewards, withdrawals and their history,
 * commission settings and invitation codes with their commission schemes, plus filters that page
 * and date-bound lists of them. No type holds logic. Each MoneyModel, list and nested
 * CommissionScheme member is created on construction and each string starts empty, so a fresh
 * instance has no null members except the nullable dates. The three filters share the same paging
 * defaults; OverviewFilter adds a code and WithdrawHistoryRequestFilter a status list.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.Referral;

public class OverviewInfoResponse
{
    public MoneyModel TotalEarning { get; set; } = new();
    public MoneyModel YesterdayEarning { get; set; } = new();
    public int FriendsSignUp { get; set; }
    public int FriendsPaid { get; set; }
    public MoneyModel ReceivableEarning { get; set; } = new();
}

public class Reward
{
    public string InvoiceNumber { get; set; } = string.Empty;
    public DateTimeOffset InvoiceDate { get; set; }
    public MoneyModel InvoiceTotal { get; set; } = new();
    public MoneyModel YourTotalCommission { get; set; } = new();
    public decimal Commission { get; set; }
    public int YourCommission { get; set; }
}

public class RewardFilter
{
    /// <summary>
    /// A new filter asks for page 1 with 10 items until the caller sets other values.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    /// <summary>
    /// Either bound may be null, which leaves that side of the date range unset.
    /// </summary>
    public DateTimeOffset? FromDate { get; set; }
    public DateTimeOffset? ToDate { get; set; }
}

public class WithdrawHistory
{
    /// <summary>
    /// A DateTime with no offset, while the history filter bounds are DateTimeOffset, so comparing
    /// the two needs a conversion chosen by the caller.
    /// </summary>
    public DateTime Date { get; set; }
    public string WalletAddress { get; set; } = string.Empty;
    public string TxHash { get; set; } = string.Empty;
    public decimal Amount { get; set; }
    public string Currency { get; set; } = string.Empty;
    public decimal NetworkFee { get; set; }
    public WithdrawStatusType Status { get; set; }
}

public class WithdrawHistoryRequestFilter
{
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public DateTimeOffset? FromDate { get; set; }
    public DateTimeOffset? ToDate { get; set; }
    /// <summary>
    /// Starts as an empty list, so it can be enumerated or added to without a null check.
    /// </summary>
    public List<WithdrawStatusType> Status { get; set; } = [];
}

public class WithdrawRequest
{
    public decimal Amount { get; set; }
    public string WalletAddress { get; set; } = string.Empty;
}

public class WithdrawResponse
{
}

public class CommissionSettingResponse
{
    public MoneyModel NetworkFee { get; set; } = new();
    public MoneyModel MinimumAmount { get; set; } = new();
    public MoneyModel NetworkFeeInUserCurrency { get; set; } = new();
    public MoneyModel MinimumAmountInUserCurrency { get; set; } = new();
    public string ShortUrl { get; set; } = string.Empty;
}

public class InvitationCode
{
    public Guid Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string Url { get; set; } = string.Empty;
    public decimal CommissionReceived { get; set; }
    public int Invitees { get; set; }
    /// <summary>
    /// Starts as a new CommissionScheme, so its members can be read without a null check unless a
    /// caller assigns null.
    /// </summary>
    public CommissionScheme CommissionType { get; set; } = new();
}

public class CommissionScheme
{
    public Guid Id { get; set; }
    public string TypeCode { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public decimal InviteeShare { get; set; }
    public decimal InviterShare { get; set; }
}

public class OverviewFilter
{
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public DateTimeOffset? FromDate { get; set; }
    public DateTimeOffset? ToDate { get; set; }
    public string Code { get; set; } = string.Empty;
}

public class QueryAvailabilityResponse
{
    public bool IsAvailable { get; set; }
}

public class NewReferralCodeResponse
{
}

public class DeleteInvitationCodeResponse
{
}

public class RewardsInfoResponse
{
    public MoneyModel Balance { get; set; } = new();
    public MoneyModel Overall { get; set; } = new();
    public decimal TradingFee { get; set; }
    public decimal MinimumWithdrawAmount { get; set; }
}
