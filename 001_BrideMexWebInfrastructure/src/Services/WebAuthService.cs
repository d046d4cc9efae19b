/*
 * Wraps the backend auth and business-invitation clients so that each sign-in path returns an
 * ApiResponseBase<TokenResponse> instead of throwing. Every method builds a request model and
 * awaits one client call. On success it copies the access and refresh tokens; on failure it maps
 * the backend error; any exception becomes an error result that is also logged. Login and QR login
 * finish by handing the tokens to the authentication service. Device registration and invitation
 * acceptance instead write the tokens and session id straight into the token store.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Shared.Infrastructure.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class WebAuthService: IWebAuthService
{
    private readonly IAuthClient _authClient;
    private readonly IBusinessInvitationsClient _businessInvitationsClient;
    /// <summary>
    /// Device details injected for the current host. QR login reads an AppVersion equal to its
    /// default value as running in a browser rather than a native app.
    /// </summary>
    private readonly NativeDeviceDto _nativeDevice;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ApplicationOptions _applicationOptions;
    private readonly IAuthenticationService _authenticationService;
    private readonly ITokenStore _tokenStore;
    private readonly ILogger<WebAuthService> _logger;

    public WebAuthService(
        IAuthClient authClient,
        IBusinessInvitationsClient businessInvitationsClient,
        NativeDeviceDto nativeDevice,
        IErrorMapperService errorMapperService,
        ApplicationOptions applicationOptions,
        IAuthenticationService authenticationService,
        ITokenStore tokenStore,
        ILogger<WebAuthService> logger)
    {
        _authClient = authClient;
        _businessInvitationsClient = businessInvitationsClient;
        _nativeDevice = nativeDevice;
        _errorMapperService = errorMapperService;
        _applicationOptions = applicationOptions;
        _authenticationService = authenticationService;
        _tokenStore = tokenStore;
        _logger = logger;
    }

    /// <summary>
    /// Username and password login, sending the configured application mapped to the backend enum.
    /// </summary>
    public async Task<ApiResponseBase<TokenResponse>> Login(Authentication user)
    {
        var result = new ApiResponseBase<TokenResponse>();
        try
        {
            var request = new LoginRequestInputModel
            {
                Username = user.Username,
                Password = user.Password,
                Application = _applicationOptions.Application.MapToBackendEnum()
            };

            var response = await _authClient.LoginAsync(request);
            if (response.Success)
            {
                result.Success = true;
                result.Data = new TokenResponse
                {
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
                // Runs only after result.Data is filled, so the authentication service receives
                // the same tokens the caller gets back. If it throws, the catch below records the
                // exception on the result.
                await _authenticationService.Login(result.Data.AccessToken, result.Data.RefreshToken);
            }
            else
            {
                // Backend failures are not thrown; the response error is translated by the error
                // mapper, and Success is not set on this path.
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception e)
        {
            // Any exception ends up on the returned result and is logged with the error that
            // SetExceptionResult produced. Nothing is rethrown to the caller.
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error);
        }
        
        return result;
    }

    public async Task<ApiResponseBase<TokenResponse>> LoginWithQrCode(LoginQrCodeRequest request)
    {
        var result = new ApiResponseBase<TokenResponse>();
        try
        {
            // Guid.Parse throws FormatException for a malformed QR code string, which lands in the
            // catch below. A default AppVersion selects PlatformType.Web and sends no native
            // device; any other value sends PlatformType.Ios with the injected device attached.
            var deviceInfo = new LoginByQrCodeRequestInputModel
            {
                QrCode = Guid.Parse(request.QrCode),
                ConnectionId = request.ConnectionId,
                PlatformDeviceId = request.PlatformDeviceId,
                PlatformType = _nativeDevice.AppVersion == default? PlatformType.Web : PlatformType.Ios,
                NativeDevice = _nativeDevice.AppVersion == default? null : _nativeDevice,
                Application = _applicationOptions.Application.MapToBackendEnum()
            };

            var response = await _authClient.LoginByQrCodeAsync(deviceInfo);
            if (response.Success)
            {
                result.Success = true;
                result.Data = new TokenResponse
                {
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
                await _authenticationService.Login(result.Data.AccessToken, result.Data.RefreshToken);
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error);
        }
        
        return result;
    }

    /// <summary>
    /// Registers a web device by its platform id for the configured application and keeps the
    /// returned tokens in the token store.
    /// </summary>
    public async Task<ApiResponseBase<TokenResponse>> RegisterDeviceAsync(string platformDeviceId)
    {
        var result = new ApiResponseBase<TokenResponse>();
        try
        {
            var request = new RegisterWebDeviceRequestInputModel
            {
                PlatformDeviceId = platformDeviceId,
                Application = _applicationOptions.Application.MapToBackendEnum()
            };

            var response = await _authClient.RegisterWebDeviceAsync(request);
            if (response.Success)
            {
                result.Success = true;
                // Unlike Login, a successful response with no Data payload yields empty token
                // strings instead of a NullReferenceException.
                result.Data = new TokenResponse
                {
                    AccessToken = response.Data?.AccessToken ?? string.Empty,
                    RefreshToken = response.Data?.RefreshToken ?? string.Empty
                };

                // Store tokens immediately
                await _tokenStore.SetTokensAsync(result.Data.AccessToken, result.Data.RefreshToken);
                // The session id is taken from the access token just stored, by parsing it as a
                // JWT.
                await _tokenStore.SetSessionIdAsync(
                    BrideMex.Shared.Infrastructure.Extensions.JwtTokenParser.Parse(result.Data.AccessToken).SessionId);

                // Do NOT call _authenticationService.Login() here.
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Accepts a business invitation token for the given device. On success the returned tokens are
    /// stored the same way as in RegisterDeviceAsync.
    /// </summary>
    public async Task<ApiResponseBase<TokenResponse>> AcceptInvitationAsync(string platformDeviceId, string token)
    {
        var result = new ApiResponseBase<TokenResponse>();
        try
        {
            var request = new AcceptBusinessInvitationInputModel
            {
                PlatformDeviceId = platformDeviceId,
                Token = token
            };

            // The invitation goes through the business invitations client, not the auth client,
            // and carries no application value.
            var response = await _businessInvitationsClient.AcceptAsync(request);
            if (response.Success)
            {
                result.Success = true;
                result.Data = new TokenResponse
                {
                    AccessToken = response.Data?.AccessToken ?? string.Empty,
                    RefreshToken = response.Data?.RefreshToken ?? string.Empty
                };

                // Store tokens immediately
                await _tokenStore.SetTokensAsync(result.Data.AccessToken, result.Data.RefreshToken);
                await _tokenStore.SetSessionIdAsync(
                    BrideMex.Shared.Infrastructure.Extensions.JwtTokenParser.Parse(result.Data.AccessToken).SessionId);

                // Do NOT call _authenticationService.Login() here.
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error);
        }
        
        return result;
    }
}
