/*
 * Tests the web layer's Fluxor reducers by dispatching actions into a store built by
 * WebServices.Create and reading the slice back with State<T>(). Every test builds its own
 * services, so no state carries over between tests. Most checks compare tuples so that several
 * fields are asserted at once.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Domain.Models.BusinessOnboarding;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.Web.Infrastructure.Stores.Business;
using BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;
using BrideMex.Web.Infrastructure.Stores.Contacts;
using BrideMex.Web.Infrastructure.Stores.Profile;

namespace BrideMex.Tests.WebInfrastructure;

/// <summary>The reducers of 001, dispatched through its Fluxor store.</summary>
public class StoreTests
{
    /// <summary>
    /// This id is created once for the class and used both in the built profiles and in the
    /// assertions, so a matching Id shows the reducer carried the business id through.
    /// </summary>
    private static readonly Guid BusinessId = Guid.NewGuid();

    /// <summary>
    /// A null range gives a profile with no business. Any other value becomes the extension range
    /// string, which the reducer splits into numeric bounds.
    /// </summary>
    private static ProfileInfoResponse Profile(string? range) => new()
    {
        FirstName = "Ana", LastName = "Ruiz", Email = "ana@bridemex.test", Phone = "+5215512345678",
        BusinessInfo = range is null ? null : new ProfileBusinessInfoDto(BusinessId, "Acme", range, "acme")
    };

    /// <summary>
    /// Both rows expect bounds 200 and 206. The second row shows that spaces around the tilde are
    /// accepted. Together the rows show the upper bound is inclusive: 206 is inside and 207 is
    /// outside.
    /// </summary>
    [Theory]
    [InlineData("200~206", 206u, true)]
    [InlineData("200 ~ 206", 207u, false)]
    public async Task SetProfile_MarksItLoaded_AndSplitsTheExtensionRange(string range, uint extension, bool included)
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetProfileInfoAction(Profile(range)));

        var state = web.State<ProfileState>();
        Assert.Equal((true, true, 200u, 206u, BusinessId), (state.IsForAuthenticatedUser, state.HasBusiness,
            state.BusinessInfo!.ExtensionFrom, state.BusinessInfo.ExtensionTo, state.BusinessInfo.Id));
        Assert.Equal(included, state.BusinessInfo.IsExtensionIncluded(extension));
    }

    [Fact]
    public async Task SetWithoutBusiness_ClearsIt_AndANullProfileResets()
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetProfileInfoAction(Profile("200~206")));
        // Setting a profile without a business drops the business set before it, while Loaded
        // stays true.
        web.Dispatch(new SetProfileInfoAction(Profile(null)));
        var state = web.State<ProfileState>();
        Assert.Equal((true, null, false), (state.Loaded, state.BusinessInfo, state.HasBusiness));

        // The null-forgiving operator passes null through. A null profile returns the slice to a
        // value equal to a default-constructed ProfileState.
        web.Dispatch(new SetProfileInfoAction(null!));
        Assert.Equal(new ProfileState(), web.State<ProfileState>());
    }

    [Fact]
    public async Task Updates_ChangeOnlyTheirFields_AndCleanupResets()
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetProfileInfoAction(Profile(null)));
        // Only the names change. The email from the earlier set survives.
        web.Dispatch(new UpdateProfileInfoAction("Eva", "Paz"));
        // This adds business info to a profile that had none, and "300~399" is split into 300 and
        // 399.
        web.Dispatch(new UpdateProfileBusinessInfoAction(BusinessId, "Acme", "300~399", "acme"));

        var state = web.State<ProfileState>();
        Assert.Equal(("Eva", "Paz", "ana@bridemex.test", true), (state.FirstName, state.LastName, state.Email, state.Loaded));
        Assert.Equal((300u, 399u), (state.BusinessInfo!.ExtensionFrom, state.BusinessInfo.ExtensionTo));

        web.Dispatch(new CleanupProfileInfoAction());
        Assert.Equal(new ProfileState(), web.State<ProfileState>());
    }

    [Fact]
    public async Task BusinessInfo_SubdomainUpdateCopiesTheAction_CleanupEmpties()
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetBusinessInfoAction(new CompanyInformation { CompanyName = "Acme" },
            new SubdomainInformation { Subdomain = "acme", RangeExtension = "200~299" }, [new OrderIdentifierDto()]));
        // The new subdomain object replaces the stored one whole. Its unset RangeExtension comes
        // through as empty instead of keeping "200~299", while the company and the single order
        // stay.
        web.Dispatch(new UpdateSubdomainInfoAction(new SubdomainInformation { Subdomain = "acme2", BusinessOwnerExtension = 200 }));

        var state = web.State<BusinessInfoState>();
        Assert.Equal(("Acme", "acme2", "", 200u, 1), (state.CompanyInfo.CompanyName, state.SubdomainInfo.Subdomain,
            state.SubdomainInfo.RangeExtension, state.SubdomainInfo.BusinessOwnerExtension, state.Orders.Count));

        web.Dispatch(new CleanupBusinessInfoAction());
        Assert.Equal(("", 0), (web.State<BusinessInfoState>().CompanyInfo.CompanyName, web.State<BusinessInfoState>().Orders.Count));
    }

    [Fact]
    public async Task OnboardingStep_UpdateKeepsTheBusiness_CleanupGoesBackToStepOne()
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetStepAction(3, BusinessId));
        // Only the step number changes, and the business id is kept.
        web.Dispatch(new UpdateStepAction(5));
        Assert.Equal(new StepState(5, BusinessId), web.State<StepState>());

        web.Dispatch(new CleanupStepAction());
        Assert.Equal(new StepState(1, Guid.Empty), web.State<StepState>());
    }

    /// <summary>
    /// With no query, the contacts are grouped by upper-case initial, with A before B even though
    /// Bob was added first. "AN" matches anna case-insensitively but not Alice. "555" matches Bob's
    /// number. "zz" leaves no groups at all.
    /// </summary>
    [Theory]
    [InlineData(null, "A:Alice,anna B:Bob")]
    [InlineData("AN", "A:anna")]
    [InlineData("555", "B:Bob")]
    [InlineData("zz", "")]
    public async Task Contacts_GroupByInitial_AndSearchNamesOrNumbers(string? query, string expected)
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetContactsInfoAction([Contact("Bob", "+3155501"), Contact("anna", "+3120"), Contact("Alice", "+3130")]));
        web.Dispatch(new SearchContactAction(query!));

        // The groups are flattened into "Group:name,name" tokens joined by spaces, so a whole
        // grouping is compared as one string.
        Assert.Equal(expected, string.Join(" ", web.State<ContactsState>().Contacts
            .Select(g => g.GroupName + ":" + string.Join(",", g.Select(c => c.DisplayName)))));
    }

    [Fact]
    public async Task Contacts_ABroaderSearchBringsBackThoseANarrowerOneLeftOut()
    {
        var web = await WebServices.Create();
        web.Dispatch(new SetContactsInfoAction([Contact("Bob", "+3155501"), Contact("anna", "+3120"), Contact("Alice", "+3130")]));
        web.Dispatch(new SearchContactAction("anna"));
        // "a" is applied to the full list, not to what "anna" left, so Alice comes back. Bob has
        // no "a" in his name or number.
        web.Dispatch(new SearchContactAction("a"));

        Assert.Equal(["Alice", "anna"], web.State<ContactsState>().Contacts.SelectMany(g => g.Select(c => c.DisplayName)));
    }

    private static GetUserContactsResultDto Contact(string name, string number)
        => new() { DisplayName = name, Numbers = [new() { Number = number }] };
}
