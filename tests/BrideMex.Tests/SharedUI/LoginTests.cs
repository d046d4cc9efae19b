/*
 * Fills and submits the sign-in form through SignIn. The tests then check the move to /dashboard
 * for accepted credentials, the error text for a wrong password, and that both inputs are marked
 * required.
 */
using Bunit;
using BrideMex.SharedUI.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace BrideMex.Tests.SharedUI;

/// <summary>The sign-in page over the fake backend the program registers.</summary>
public class LoginTests : TestContext
{
    public LoginTests()
    {
        // Loose mode answers the components' JS interop calls with default results instead of
        // failing.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddProgramServices();
    }

    private IRenderedComponent<LoginPage> SignIn(string username, string password)
    {
        var page = RenderComponent<LoginPage>();
        // Change raises the input's change event, which updates the bound value before the form is
        // submitted.
        page.Find(".login__username-input input").Change(username);
        page.Find(".login__password-input input").Change(password);
        page.Find("form").Submit();
        return page;
    }

    [Fact]
    public void RightCredentials_GoToTheDashboard()
    {
        var page = SignIn("9001", "John#1234");

        var navigation = Services.GetRequiredService<NavigationManager>();
        // Sign-in completes asynchronously, so the URI is polled for up to 5 seconds.
        page.WaitForAssertion(() => Assert.EndsWith("/dashboard", navigation.Uri), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void WrongPassword_ShowsTheAlert()
    {
        var page = SignIn("9001", "wrong");

        page.WaitForAssertion(() => Assert.Contains("The username or password is incorrect.", page.Find(".login__error").TextContent), TimeSpan.FromSeconds(5));
        // Checked once the alert is shown, so the failed sign-in has finished without navigating.
        Assert.DoesNotContain("dashboard", Services.GetRequiredService<NavigationManager>().Uri);
    }

    // The browser sends no form with an empty required input (MudBlazor 7 leaves its own RequiredError to the EditForm, which has no rule).
    [Fact]
    public void BothFields_AreRequired()
    {
        var page = RenderComponent<LoginPage>();

        // Assert.Equal compares the sequences in order, so the username input must come before the
        // password input in the markup.
        Assert.Equal(["username", "password"], page.FindAll("input[required]").Select(input => input.GetAttribute("name")));
    }
}
