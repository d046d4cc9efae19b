/*
 * Fluxor feature state holding a business's company details, subdomain details and order
 * identifiers.
 */
using System.Collections.Generic;
using Fluxor;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.BusinessOnboarding;

namespace BrideMex.Web.Infrastructure.Stores.Business;

[FeatureState]
public record BusinessInfoState(CompanyInformation CompanyInfo, SubdomainInformation SubdomainInfo, List<OrderIdentifierDto> Orders)
{
    /// <summary>
    /// Fluxor builds the initial state with this constructor, and the reducers use it for defaults
    /// and cleanup.
    /// </summary>
    public BusinessInfoState() : this(new CompanyInformation(), new SubdomainInformation(), new List<OrderIdentifierDto>())
    {
        
    }
}
