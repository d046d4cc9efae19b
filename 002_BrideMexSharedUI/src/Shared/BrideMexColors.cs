namespace BrideMex.SharedUI.Shared;

/// <summary>
/// The project's palette, in the shape of MudBlazor's Colors: one class a hue, one member a shade.
/// </summary>
public static class BrideMexColors
{
    public static class Purple { public const string Default = "#6B4EFF"; }
    public static class Green { public const string Default = "#24A148"; }
    public static class Yellow { public const string Default = "#F1C21B"; }
    public static class Red { public const string Default = "#DA1E28"; }
    public static class Grey
    {
        public const string Lighten0 = "#FFFFFF";
        public const string Lighten1 = "#F4F4F4";
        public const string Lighten6 = "#8D8D8D";
    }
}
