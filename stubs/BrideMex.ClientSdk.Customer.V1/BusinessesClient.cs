// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: business account endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IBusinessesClient
{
    Task<Response<bool, BusinessesErrorCodes>> IsAvailableSubdomainAsync(string subdomain);
    Task<Response<ListResultDto<BsBusinessDto>, BusinessesErrorCodes>> BusinessesGetAsync();
    Task<Response<CreateBsBusinessResult, BusinessesErrorCodes>> BusinessesPostAsync(CreateBsBusinessRequest request);
    Task<Response<object, BusinessesErrorCodes>> BusinessesPutAsync(Guid businessId, ModifyBsBusinessRequest request);
}

public class BusinessesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IBusinessesClient
{
    private const string Path = "api/v1/businesses";

    public Task<Response<bool, BusinessesErrorCodes>> IsAvailableSubdomainAsync(string subdomain) =>
        SendAsync<bool, BusinessesErrorCodes>(HttpMethod.Get, Query(Path + "/is-available-subdomain", (nameof(subdomain), subdomain)));

    public Task<Response<ListResultDto<BsBusinessDto>, BusinessesErrorCodes>> BusinessesGetAsync() =>
        SendAsync<ListResultDto<BsBusinessDto>, BusinessesErrorCodes>(HttpMethod.Get, Path);

    public Task<Response<CreateBsBusinessResult, BusinessesErrorCodes>> BusinessesPostAsync(CreateBsBusinessRequest request) =>
        SendAsync<CreateBsBusinessResult, BusinessesErrorCodes>(HttpMethod.Post, Path, request);

    public Task<Response<object, BusinessesErrorCodes>> BusinessesPutAsync(Guid businessId, ModifyBsBusinessRequest request) =>
        SendAsync<object, BusinessesErrorCodes>(HttpMethod.Put, $"{Path}/{businessId}", request);
}

public enum BusinessesErrorCodes
{
}

/// <summary>A business's details as sent on create and update; the country goes as the user entered it.</summary>
public class BsBusinessDetailsDto
{
    public string Name { get; set; }
    public string RegistrationNumber { get; set; }
    public string TaxIdentifier { get; set; }
    public string Country { get; set; }
    public string Subdomain { get; set; }
    public string ExtensionRange { get; set; }
    public int OwnerExtension { get; set; }
}

public class CreateBsBusinessRequest : BsBusinessDetailsDto;

public class ModifyBsBusinessRequest : BsBusinessDetailsDto;

public class BsBusinessDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string RegistrationNumber { get; set; }
    public string TaxIdentifier { get; set; }
    public CountryIso2 Country { get; set; }
    public string Subdomain { get; set; }
    public string ExtensionRange { get; set; }
    public int OwnerExtension { get; set; }
}

public class CreateBsBusinessResult
{
    public Guid BusinessId { get; set; }
    public Guid? FreeSubscriptionId { get; set; }
    public int FreeUserCount { get; set; }
}
