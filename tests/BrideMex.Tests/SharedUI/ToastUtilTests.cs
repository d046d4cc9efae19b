/*
 * Renders a MudBlazor snackbar provider in a bUnit context and drives ToastUtil through the
 * ISnackbar that the provider also uses. The tests then check the markup of the toasts shown and
 * the snackbar configuration left behind. Each ToastUtil call runs inside the rendered provider's
 * InvokeAsync, so updates happen on the renderer's dispatcher.
 */
using Bunit;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;

namespace BrideMex.Tests.SharedUI;

public class ToastUtilTests : TestContext
{
    private readonly IRenderedComponent<MudSnackbarProvider> _toasts;
    private readonly ToastUtil _toast;

    public ToastUtilTests()
    {
        Services.AddMudServices();
        // Loose mode gives MudBlazor's JS calls default results instead of failing a render for
        // want of a setup.
        JSInterop.Mode = JSRuntimeMode.Loose;
        _toasts = RenderComponent<MudSnackbarProvider>();
        // ToastUtil must get its ISnackbar from the same container as the rendered provider, or
        // its toasts would not show up in _toasts' markup.
        _toast = new ToastUtil(Services.GetRequiredService<ISnackbar>());
    }

    [Theory]
    [InlineData(AlertType.Warning, "toast-outline-warning")]
    [InlineData(AlertType.Error, "toast-outline-error")]
    public void AnError_ShowsItsMessageAndCode(AlertType type, string style)
    {
        _toasts.InvokeAsync(() => _toast.Show(new Error { Code = 12345678, Message = "Card declined", FormattedType = type }));

        var toast = _toasts.Find(".toast");
        Assert.Contains(style, toast.ClassList);
        // Empty paragraphs are dropped, so only the message and the code line are compared, and
        // the code 12345678 is expected with underscore groups, as 12_345_678.
        Assert.Equal(["Card declined", $"{CallbackResource.ErrorCode}: 12_345_678"], toast.QuerySelectorAll("p").Select(p => p.TextContent.Trim()).Where(t => t.Length > 0));
    }

    [Theory]
    [InlineData(0, int.MaxValue)]
    [InlineData(3000, 3000)]
    public void AToast_StaysForItsDuration_OrUntilClosed(int duration, int shownFor)
    {
        _toasts.InvokeAsync(() => _toast.ShowSingleLineSuccess("Saved", duration));

        var configuration = Services.GetRequiredService<ISnackbar>().Configuration;
        // The configuration is shared, so it reflects the last call: a duration of 0 is expected
        // as int.MaxValue (shown until closed), while 3000 passes through unchanged.
        Assert.Equal((shownFor, Defaults.Classes.Position.TopRight), (configuration.VisibleStateDuration, configuration.PositionClass));
    }

    [Fact]
    public void EachToast_IsClosedOnItsOwn()
    {
        _toasts.InvokeAsync(() => { _toast.Show("Copied"); _toast.Show("Copied"); });
        Assert.Equal(2, _toasts.FindAll(".toast").Count);

        _toasts.Find(".toast button").Click();

        // Closing runs a hide transition, so the assertion is retried for up to three seconds
        // until only one toast remains.
        _toasts.WaitForAssertion(() => Assert.Single(_toasts.FindAll(".toast")), TimeSpan.FromSeconds(3));
    }
}
