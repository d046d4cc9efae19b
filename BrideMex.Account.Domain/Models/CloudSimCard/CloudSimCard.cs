/*
 * Shapes for buying and using cloud SIM cards: browsing cards with filters, pricing a chosen set,
 * creating an invoice that returns a checkout address, listing the user's cards, and SMS
 * conversations on them. One order line is a CloudsimCardOrdersRequest holding card id, port type
 * and years, and a list of them feeds both the price-detail request and the invoice request. The
 * price result holds one CloudSimCardPriceItem per card, each with the year choices it allows and
 * their cost. Optional enum fields are nullable, so a missing value reads as null rather than as
 * the enum's first member.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.CloudSimCard;

public class CloudsimCardOrdersRequest
{
    /// <summary>
    /// Left unset, Id is Guid.Empty, PortType is New (the first member of CloudSimCardPortType) and
    /// Years is 0.
    /// </summary>
    public Guid Id { get; set; }
    public CloudSimCardPortType PortType { get; set; }
    public int Years { get; set; }
}

public class GetCarrierSummaryResult
{
    public string Country { get; set; } = string.Empty;
    public string Carrier { get; set; } = string.Empty;
    public string NumberRange { get; set; } = string.Empty;
    /// <summary>
    /// Each fee is a MoneyModel that pairs a value with its own currency, starting as 0 with an
    /// empty currency.
    /// </summary>
    public MoneyModel CallFee { get; set; } = new();
    public MoneyModel SmsFee { get; set; } = new();
    public MoneyModel MonthlyFee { get; set; } = new();
    public string CarrierLogo { get; set; } = string.Empty;
}

public class GetCloudSimCardsRequest
{
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public bool OriginalCurrency { get; set; }
    /// <summary>
    /// Country and Carrier are lists, so several values can be picked at once; Number is matched by
    /// NumberFilterType, which is Exact if not set.
    /// </summary>
    public List<string> Country { get; set; } = [];
    public List<string> Carrier { get; set; } = [];
    public string Number { get; set; } = string.Empty;
    public FilterMatchType NumberFilterType { get; set; }
}

public class GetCloudSimCardsResult
{
    public Guid Id { get; set; }
    public string Country { get; set; } = string.Empty;
    public string Carrier { get; set; } = string.Empty;
    public string Number { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    /// <summary>
    /// Unlike the carrier summary, these fees are plain decimals that all share the one Currency
    /// field.
    /// </summary>
    public decimal CallFee { get; set; }
    public decimal SmsFee { get; set; }
    public decimal MonthlyFee { get; set; }
    public decimal SetupFee { get; set; }
    public string Logo { get; set; } = string.Empty;
}

public class GetCloudSimCardPriceDetailsRequest
{
    public string Currency { get; set; } = string.Empty;
    /// <summary>
    /// Same order-line list as CreateCloudSimCardInvoiceRequest, so a priced selection can be
    /// passed on unchanged to create the invoice.
    /// </summary>
    public List<CloudsimCardOrdersRequest> SimCardIdPortType { get; set; } = [];
}

public class GetCloudSimCardPriceDetailsResult
{
    public string Currency { get; set; } = string.Empty;
    public List<CloudSimCardPriceItem> Items { get; set; } = [];
    /// <summary>
    /// Discount, Subtotal, Tax and TotalPrice are stored as given; nothing in this type sums them
    /// from Items or applies ExchangeRate.
    /// </summary>
    public decimal Discount { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public decimal ExchangeRate { get; set; }
}

public class CloudSimCardPriceItem
{
    public string Currency { get; set; } = string.Empty;
    public decimal MonthlyFee { get; set; }
    public decimal PortSetupFee { get; set; }
    public decimal TotalPrice { get; set; }
    public string PhoneNumber { get; set; } = string.Empty;
    public Guid SimCardId { get; set; }
    public decimal SimNumberFee { get; set; }
    public string Country { get; set; } = string.Empty;
    public CloudSimCardPortType PortType { get; set; }
    public int Years { get; set; }
    /// <summary>
    /// The purchase periods this card can be bought for, each with its cost as a MoneyModel; starts
    /// empty.
    /// </summary>
    public List<CloudSimAllowedPurchasingYear> AllowedYears { get; set; } = [];
}

public class CloudSimAllowedPurchasingYear
{
    public int Years { get; set; }
    public MoneyModel Cost { get; set; } = new();
}

public class CreateCloudSimCardInvoiceRequest
{
    public int PaymentMethodId { get; set; }
    public List<CloudsimCardOrdersRequest> SimCardIdPortType { get; set; } = [];
}

public class CreateCloudSimCardInvoiceResult
{
    public string CheckoutUrl { get; set; } = string.Empty;
}

public class GetSharedSimActivationInfoResult
{
    public int ActivationDuration { get; set; }
    public int MonthlyActivationLimit { get; set; }
    public int MaximumInOrderCount { get; set; }
}

public class GetUserSimCardsResult
{
    public long Id { get; set; }
    public DidType DidType { get; set; }
    /// <summary>
    /// SimCardId, PortType and BindingStatus are nullable, so a number with no card, port or
    /// binding reads as null instead of a default value.
    /// </summary>
    public Guid? SimCardId { get; set; }
    public bool IsActive { get; set; }
    public string SimCardNumber { get; set; } = string.Empty;
    public int UnreadMessages { get; set; }
    public CloudSimCardPortType? PortType { get; set; }
    public SimCardBindingStatus? BindingStatus { get; set; }
    public DateTimeOffset? BindingStatusTtl { get; set; }
    /// <summary>
    /// KycStatus is None, the first member of KycType, when not set.
    /// </summary>
    public KycType KycStatus { get; set; }
}

public class GetConversationsResult
{
    public Guid ConversationId { get; set; }
    public string Contact { get; set; } = string.Empty;
    public string LastMessageText { get; set; } = string.Empty;
    /// <summary>
    /// Both times are nullable, so a conversation can have no last message and no last-seen time.
    /// </summary>
    public DateTimeOffset? LastMessageAt { get; set; }
    public DateTimeOffset? LastSeen { get; set; }
    public bool HasNewMessages { get; set; }
}

public class GetConversationMessagesResult
{
    public Guid Id { get; set; }
    public string Text { get; set; } = string.Empty;
    public DateTimeOffset CreatedAt { get; set; }
    public bool IsSender { get; set; }
    public SendMessageStatus? OutBoundStatus { get; set; }
}

public class UpdateConversationLastSeenRequest
{
    public Guid Id { get; set; }
    public DateTimeOffset LastSeen { get; set; }
}

public class SendNewMessageRequest
{
    /// <summary>
    /// This Id is a long, like GetUserSimCardsResult.Id, while conversation ids elsewhere in this
    /// file are Guids.
    /// </summary>
    public long Id { get; set; }
    public string Message { get; set; } = string.Empty;
    public string Contact { get; set; } = string.Empty;
}

public class SendNewMessageResult
{
    public Guid ConversationId { get; set; }
    public SendMessageStatus Status { get; set; }
    public SendMessageFailureReasons? FailedReason { get; set; }
}

public class SharedPortEstimatedTimeOfArrivalResult
{
    public int Ttl { get; set; }
    public bool IsAvailableNow { get; set; }
}

public class CloudSimInfoResult
{
    public DateTimeOffset? ExpiresAt { get; set; }
    /// <summary>
    /// Both members are nullable, so either can be missing from a result.
    /// </summary>
    public SharedSimActivationResult? SharedSimInfo { get; set; }
}

public class SharedSimActivationResult
{
    public int MaximumCount { get; set; }
    /// <summary>
    /// The type stores only the two counts; what remains is MaximumCount minus UsedCount, so 5 and
    /// 3 leave 2.
    /// </summary>
    public int UsedCount { get; set; }
}

public class SimCardPortStatusChangeResult
{
}
