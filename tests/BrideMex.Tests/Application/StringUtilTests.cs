using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.Tests.Application;

public class StringUtilTests
{
    [Theory]
    [InlineData("Mary Ann Lee", "ML")]
    [InlineData("Mary", "M")]
    [InlineData("", "")]
    public void GetInitials_TakesFirstAndLastNames(string name, string expected)
        => Assert.Equal(expected, StringUtil.GetInitials(name));

    [Fact]
    public void ExtractExtensionRange_SplitsOnTilde()
        => Assert.Equal((200u, 206u), StringUtil.ExtractExtensionRange("200~206"));

    [Fact]
    public void ConvertPascalCaseToKebabCase_HyphensEachCapital()
        => Assert.Equal("http-status-code", StringUtil.ConvertPascalCaseToKebabCase("HttpStatusCode"));
}
