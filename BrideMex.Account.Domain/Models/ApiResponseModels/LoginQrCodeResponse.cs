namespace BrideMex.Account.Domain.Models.ApiResponseModels;

/// <summary>
/// A QR code for signing in from another device, valid Ttl seconds from CreatedAt.
/// </summary>
public class LoginQrCodeResponse
{
    public string QrCode { get; set; } = string.Empty;
    public int Ttl { get; set; }
    public string CreatedAt { get; set; } = string.Empty;
}
