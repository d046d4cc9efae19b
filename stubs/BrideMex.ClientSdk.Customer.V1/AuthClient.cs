// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: sign-in, OTP and token endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IAuthClient
{
    Task<Response<TokenResultDto, AuthErrorCodes>> LoginAsync(LoginRequestInputModel request);
    Task<Response<TokenResultDto, AuthErrorCodes>> LoginByQrCodeAsync(LoginByQrCodeRequestInputModel request);
    Task<Response<TokenResultDto, AuthErrorCodes>> RegisterWebDeviceAsync(RegisterWebDeviceRequestInputModel request);
    Task<Response<TokenResultDto, AuthErrorCodes>> RefreshTokenAsync(RefreshTokenRequest request);
    Task<Response<OtpRequestResultDto, AuthErrorCodes>> RequestEmailOtpAsync(RequestEmailOtpRequest request);
    Task<Response<VerifyEmailResultDto, AuthErrorCodes>> VerifyEmailOtpAsync(VerifyEmailOtpRequest request);
    Task<Response<VerifyEmailResultDto, AuthErrorCodes>> VerifyExternalEmailAsync(VerifyExternalEmailRequest request);
    Task<Response<OtpRequestResultDto, AuthErrorCodes>> RequestPhoneOtpAsync(RequestPhoneOtpInputModel request);
    Task<Response<TokenResultDto, AuthErrorCodes>> VerifyPhoneOtpAsync(VerifyPhoneOtpRequest request);
    Task<Response<object, AuthErrorCodes>> LogoutAsync();
}

public class AuthClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IAuthClient
{
    private const string Path = "api/v1/auth/";

    public Task<Response<TokenResultDto, AuthErrorCodes>> LoginAsync(LoginRequestInputModel request) =>
        SendAsync<TokenResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "login", request);

    public Task<Response<TokenResultDto, AuthErrorCodes>> LoginByQrCodeAsync(LoginByQrCodeRequestInputModel request) =>
        SendAsync<TokenResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "login-by-qr-code", request);

    public Task<Response<TokenResultDto, AuthErrorCodes>> RegisterWebDeviceAsync(RegisterWebDeviceRequestInputModel request) =>
        SendAsync<TokenResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "register-web-device", request);

    public Task<Response<TokenResultDto, AuthErrorCodes>> RefreshTokenAsync(RefreshTokenRequest request) =>
        SendAsync<TokenResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "refresh-token", request);

    public Task<Response<OtpRequestResultDto, AuthErrorCodes>> RequestEmailOtpAsync(RequestEmailOtpRequest request) =>
        SendAsync<OtpRequestResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "request-email-otp", request);

    public Task<Response<VerifyEmailResultDto, AuthErrorCodes>> VerifyEmailOtpAsync(VerifyEmailOtpRequest request) =>
        SendAsync<VerifyEmailResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "verify-email-otp", request);

    public Task<Response<VerifyEmailResultDto, AuthErrorCodes>> VerifyExternalEmailAsync(VerifyExternalEmailRequest request) =>
        SendAsync<VerifyEmailResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "verify-external-email", request);

    public Task<Response<OtpRequestResultDto, AuthErrorCodes>> RequestPhoneOtpAsync(RequestPhoneOtpInputModel request) =>
        SendAsync<OtpRequestResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "request-phone-otp", request);

    public Task<Response<TokenResultDto, AuthErrorCodes>> VerifyPhoneOtpAsync(VerifyPhoneOtpRequest request) =>
        SendAsync<TokenResultDto, AuthErrorCodes>(HttpMethod.Post, Path + "verify-phone-otp", request);

    public Task<Response<object, AuthErrorCodes>> LogoutAsync() =>
        SendAsync<object, AuthErrorCodes>(HttpMethod.Post, Path + "logout");
}

public enum AuthErrorCodes
{
}

public class LoginRequestInputModel
{
    public string Username { get; set; }
    public string Password { get; set; }
    public AppId Application { get; set; }
}

public class LoginByQrCodeRequestInputModel
{
    public Guid QrCode { get; set; }
    public string ConnectionId { get; set; }
    public string PlatformDeviceId { get; set; }
    public PlatformType PlatformType { get; set; }
    public NativeDeviceDto? NativeDevice { get; set; }
    public AppId Application { get; set; }
}

public class RegisterWebDeviceRequestInputModel
{
    public string PlatformDeviceId { get; set; }
    public AppId Application { get; set; }
}

public class RefreshTokenRequest
{
    public string AccessToken { get; set; }
    public string RefreshToken { get; set; }
}

public class RequestEmailOtpRequest
{
    public string Email { get; set; }
}

public class VerifyEmailOtpRequest
{
    public string Code { get; set; }
}

public class VerifyExternalEmailRequest
{
    public string Token { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
}

public class VerifyPhoneOtpRequest
{
    public string Code { get; set; }
    public string InvitationCode { get; set; }
}

public class VerifyEmailResultDto : TokenResultDto
{
    public bool NewUser { get; set; }
}
