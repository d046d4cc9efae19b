/*
 * Renders the contacts page for signed-in users only, as the Authorize attribute requires. The
 * page puts its markup inside DashboardWrapper by handing RenderBody to that component as its Body
 * fragment. RenderBody then places the Contacts component inside three styled divs.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Contact;

namespace BrideMex.SharedUI.Pages;

[Authorize]
[Route(ROUTE)]
public class ContactsPage:ComponentBase
{
    private const string ROUTE = "contacts";
    
    [Inject]
    private IContactService ContactService { get; set; } = null!;

    private async Task<List<GetUserContactsResultDto>?> GetContacts()
    {
        await ContactService.GetAllContact();
        return new List<GetUserContactsResultDto>();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Body is passed as a RenderFragment delegate, so DashboardWrapper decides where the body
        // appears.
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddAttribute(1, "Body", (RenderFragment)RenderBody);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "contacts-wrapper");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "app__content--inner");

        builder.OpenComponent<Contacts>(8);
        builder.CloseComponent();

        // These close the three divs, innermost first; each CloseElement must match an
        // OpenElement, or the render tree is malformed.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
