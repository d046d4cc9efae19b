/*
 * A user's linked phone numbers, each with its order and primary and current-phone flags, plus the
 * request that sends the reordered list back.
 */
namespace BrideMex.Account.Domain.Models.LinkedPhoneNumber;

public class LinkedPhoneNumberModel : ICloneable
{
    public long Id { get; set; }
    public string Number { get; set; } = string.Empty;
    public int Order { get; set; }
    public bool IsPrimary { get; set; }
    public bool IsCurrentPhone { get; set; }
    public string Selector { get; set; } = string.Empty;

    /// <summary>
    /// MemberwiseClone makes a shallow copy, and every member is a value type or an immutable
    /// string, so editing a clone leaves the original unchanged.
    /// </summary>
    public object Clone() => MemberwiseClone();
}

public class OtpResponse
{
}

public class DeleteLinkedPhoneNumberResponse
{
}

public class ReorderLinkedPhoneNumbersResponse
{
}

public class UpdatePhoneNumberRequest
{
    public List<LinkedPhoneNumberModel> Orders { get; set; } = [];
}
