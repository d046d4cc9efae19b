/*
 * Declares immutable action records for the business info store: one sets company, subdomain and
 * orders together, and three others each update one part.
 */
using System.Collections.Generic;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.BusinessOnboarding;

namespace BrideMex.Web.Infrastructure.Stores.Business;

/// <summary>
/// Company information is required, while subdomain and orders may be null.
/// </summary>
public record SetBusinessInfoAction(
    CompanyInformation CompanyInfo,
    SubdomainInformation? SubdomainInfo, List<OrderIdentifierDto>? Orders);

public record UpdateCompanyInfoAction(
    CompanyInformation CompanyInfo);
public record UpdateSubdomainInfoAction(
    SubdomainInformation SubdomainInfo);
public record UpdateOrdersAction(
    List<OrderIdentifierDto> Orders);
