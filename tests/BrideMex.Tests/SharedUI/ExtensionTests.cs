/*
 * Tests the extension methods that give call-history colours and icons for each way a call can
 * end, plus the URL helper that sets the hideSubMenu query flag. The icon test shows how causes
 * share icons: two groups of four causes, each with one icon per direction.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.SharedUI.Extensions;
using MudBlazor;
using static BrideMex.Account.Domain.Enums.TerminateCauseType;

namespace BrideMex.Tests.SharedUI;

public class ExtensionTests
{
    [Theory]
    [InlineData(ANSWER, Color.Success)]
    [InlineData(DONTCALLME, Color.Error)]
    [InlineData(MakeSuccessfulCalls, Color.Dark)]
    [InlineData(null, Color.Dark)]
    public void CallColor_FollowsHowTheCallEnded(TerminateCauseType? cause, Color color) => Assert.Equal(color, cause.GetColor());

    [Fact]
    public void CallIcon_IsOnePerGroupOfCausesAndDirection()
    {
        TerminateCauseType?[][] groups = [[ANSWER, DONTCALLME, SERVERFAILED, USERNOTFOUND], [BUSY, CANCEL, NOANSWER, NOROUTE]];

        // Single throws if any of a group's causes gives a different icon, so each group is known
        // to share exactly one icon per direction.
        var icons = (from direction in new[] { "INCOMING", "OUTGOING" }
                     from causes in groups
                     select causes.Select(c => c.GetIcon(direction)).Distinct().Single()).ToList();

        Assert.All(icons, icon => Assert.StartsWith("<svg", icon.Trim()));
        // Two directions times two groups gives four icons, and all four are expected to differ.
        Assert.Equal(4, icons.Distinct().Count());
    }

    [Theory]
    [InlineData(null, "INCOMING")]
    [InlineData(ANSWER, "incoming")]
    [InlineData(MakeSuccessfulCalls, "OUTGOING")]
    public void CallIcon_IsEmptyForAnUnknownCauseOrDirection(TerminateCauseType? cause, string direction) => Assert.Empty(cause.GetIcon(direction));

    [Theory]
    [InlineData("calls/call-history", true, "calls/call-history?hideSubMenu=true")]
    [InlineData("/calls/", false, "calls?hideSubMenu=false")]
    [InlineData("calls?page=2&hideSubMenu=true", false, "calls?page=2&hideSubMenu=false")]
    [InlineData(" ", true, "")]
    public void ChangeHideSubMenu_SetsTheFlagAndKeepsTheRest(string url, bool hide, string changed) => Assert.Equal(changed, url.ChangeHideSubMenu(hide));
}
