namespace BrideMex.SharedUI.Utilities;

/// <summary>
/// SVG markup of icons the pages show, for MudBlazor's Icon parameters.
/// </summary>
public static class SvgUtil
{
    public const string WarningCircle = MudBlazor.Icons.Material.Outlined.ErrorOutline;
}
