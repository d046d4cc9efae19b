/*
 * Fluxor reducers that return a new BusinessInfoState for each business-info action rather than
 * changing the incoming one. Setting replaces all three parts and fills a null subdomain or order
 * list from a fresh default state. Each update replaces one part and keeps the other two, and
 * cleanup returns the empty default.
 */
using Fluxor;

namespace BrideMex.Web.Infrastructure.Stores.Business;

public static class BusinessInfoReducers
{
    /// <summary>
    /// The current state is ignored. CompanyInfo is taken as given, with no default fallback unlike
    /// the other two parts.
    /// </summary>
    [ReducerMethod]
    public static BusinessInfoState ReduceSetAction(BusinessInfoState state, SetBusinessInfoAction action) => 
        new BusinessInfoState(action.CompanyInfo, action.SubdomainInfo ?? new BusinessInfoState().SubdomainInfo, action.Orders ?? new BusinessInfoState().Orders);
    
    /// <summary>
    /// Only these five properties are copied into a new object, so the state does not hold the
    /// action's own instance.
    /// </summary>
    [ReducerMethod]
    public static BusinessInfoState ReduceUpdateCompanyInfoAction(BusinessInfoState state, UpdateCompanyInfoAction action) => 
        state with { CompanyInfo = new Account.Domain.Models.BusinessOnboarding.CompanyInformation(){Id = action.CompanyInfo.Id, CompanyName = action.CompanyInfo.CompanyName, RegistrationNumber = action.CompanyInfo.RegistrationNumber, SalesTaxNumber = action.CompanyInfo.SalesTaxNumber, Country = action.CompanyInfo.Country} };
    
    [ReducerMethod]
    public static BusinessInfoState ReduceUpdateSubdomainInfoAction(BusinessInfoState state, UpdateSubdomainInfoAction action) => 
        state with { SubdomainInfo = new Account.Domain.Models.BusinessOnboarding.SubdomainInformation(){Subdomain = action.SubdomainInfo.Subdomain, RangeExtensionDigit = action.SubdomainInfo.RangeExtensionDigit, RangeExtension = action.SubdomainInfo.RangeExtension, BusinessOwnerExtension = action.SubdomainInfo.BusinessOwnerExtension} };
    
    /// <summary>
    /// The action's list reference is stored directly, so later changes to that list appear in the
    /// state.
    /// </summary>
    [ReducerMethod]
    public static BusinessInfoState ReduceUpdateOrdersAction(BusinessInfoState state, UpdateOrdersAction action) => 
        state with { Orders = action.Orders };
    
    [ReducerMethod]
    public static BusinessInfoState ReduceCleanupAction(BusinessInfoState state, CleanupBusinessInfoAction action) => 
        new BusinessInfoState();
}
