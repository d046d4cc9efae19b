/*
 * Renders the contacts page against the fake backend that the app's own service registrations
 * provide. It then checks that contacts are grouped by first letter, that search matches both
 * names and numbers, that a picked contact shows its details, and that a search with no matches
 * shows the not-found text.
 */
using Bunit;
using BrideMex.SharedUI.Components.Contact;
using BrideMex.Web.Infrastructure.Resources;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;

namespace BrideMex.Tests.SharedUI;

/// <summary>The contacts page over the fake backend the program registers, loaded as MainLayout's GetContacts loads it.</summary>
public class ContactsTests : TestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    public ContactsTests()
    {
        // Loose mode makes JS calls that were not set up return defaults instead of failing the
        // render.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddProgramServices();
    }

    [Fact]
    public async Task Contacts_AreGroupedByLetter_SearchedByNameAndNumber_AndShownInDetail()
    {
        // The Fluxor store is initialized before rendering, so the actions that GetContacts
        // dispatches reach the reducers.
        await Services.GetRequiredService<IStore>().InitializeAsync();
        // GetContacts is rendered on its own so that it loads the contacts into the store that the
        // page reads.
        RenderComponent<GetContacts>();
        var page = RenderComponent<Contacts>();
        page.WaitForAssertion(() => Assert.Contains("Alice Johnson", page.Markup), Wait);
        // Only the first two group titles are checked, so contacts under further letters do not
        // affect the test.
        Assert.Equal(["A", "B"], page.FindAll(".contact-list__title").Select(t => t.TextContent).Take(2));

        page.Find(".contact-list__search input").Input("bob");
        Assert.Equal(["Bob Smith"], page.FindAll(".contact-list__item .typo__400--16").Select(t => t.TextContent));
        // "7892" matches part of a phone number, not a name, and Andrew Miller is expected to be
        // the only match.
        page.Find(".contact-list__search input").Input("7892");
        Assert.Equal(["Andrew Miller"], page.FindAll(".contact-list__item .typo__400--16").Select(t => t.TextContent));

        // After the number search, the first item in the list is Andrew Miller, so the details
        // panel shows his number.
        page.Find(".contact-list__item").Click();
        Assert.Contains("123-456-7892", page.Find(".contacts-details").TextContent);

        page.Find(".contact-list__search input").Input("nobody");
        Assert.Contains(ContactsResource.NotFound, page.Find(".contact-list").TextContent);
    }
}
