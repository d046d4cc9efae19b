namespace BrideMex.Account.Domain.Models.BusinessOnboarding;

/// <summary>
/// Step one of business onboarding: the company.
/// </summary>
public class CompanyInformation
{
    public Guid Id { get; set; }
    public string CompanyName { get; set; } = string.Empty;
    public string RegistrationNumber { get; set; } = string.Empty;
    public string SalesTaxNumber { get; set; } = string.Empty;
    public string Country { get; set; } = string.Empty;
}

/// <summary>
/// Step two: the subdomain, the extension range (such as "200~299") and the owner's extension.
/// </summary>
public class SubdomainInformation
{
    public string Subdomain { get; set; } = string.Empty;
    public string RangeExtensionDigit { get; set; } = string.Empty;
    public string RangeExtension { get; set; } = string.Empty;
    public uint? BusinessOwnerExtension { get; set; }
}

public class BusinessOnboardingModel
{
    public CompanyInformation CompanyInformation { get; set; } = new();
    public SubdomainInformation SubdomainInformation { get; set; } = new();
}
