namespace BrideMex.Account.Domain.Models.ApiResponseModels;

public class TokenResponse
{
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}

public class CreatePaymentResponse
{
    public string CheckoutUrl { get; set; } = string.Empty;
}
