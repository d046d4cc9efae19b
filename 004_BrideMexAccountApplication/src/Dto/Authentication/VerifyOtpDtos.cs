/*
 * Results of the OTP and email verifications: each holds an access and refresh token pair that
 * defaults to empty, and the two email results add NewUser.
 */
namespace BrideMex.Account.Application.Dto.Authentication;

public class VerifyEmailOtpDto
{
    public bool NewUser { get; set; }
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}

public class VerifyExternalEmailDto
{
    public bool NewUser { get; set; }
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}

public class VerifyPhoneOtpDto
{
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}
