/*
 * Request bodies for paging, payment creation, QR code sign-in and profile edits; every string
 * starts empty and the nested payment method starts as a new instance, so nothing here starts
 * null.
 */
using BrideMex.Account.Domain.Models.Payment;

namespace BrideMex.Account.Domain.Models.ApiRequestModels;

public class Pagination
{
    /// <summary>
    /// Paging starts at page 1 with 10 items per page unless the caller sets other values.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
}

public class CreatePaymentRequest
{
    /// <summary>
    /// Starts as a blank PaymentMethod with id 0, so a request built without choosing one still
    /// carries an object, not null.
    /// </summary>
    public PaymentMethod PaymentMethod { get; set; } = new();
    public decimal Amount { get; set; }
}

public class LoginQrCodeRequest
{
    public string QrCode { get; set; } = string.Empty;
    public string ConnectionId { get; set; } = string.Empty;
    public string PlatformDeviceId { get; set; } = string.Empty;
}

public class ProfileInfoRequest
{
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
}
