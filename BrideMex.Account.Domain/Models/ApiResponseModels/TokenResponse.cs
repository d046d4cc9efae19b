namespace BrideMex.Account.Domain.Models.ApiResponseModels;

public class TokenResponse
{
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
    public int ExpiresIn { get; set; }
}

public class CreatePaymentResponse
{
    public string CheckoutUrl { get; set; } = string.Empty;
}

/// <summary>
/// A QR code to sign in with, valid for Ttl seconds from CreatedAt.
/// </summary>
public class LoginQrCodeResponse
{
    public string QrCode { get; set; } = string.Empty;
    public int Ttl { get; set; }
    public string CreatedAt { get; set; } = string.Empty;
}
