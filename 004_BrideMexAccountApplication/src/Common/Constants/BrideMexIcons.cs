/*
 * SVG icon markup kept as compile-time string constants. Most icons share one opening tag and
 * append their own shapes and the closing tag. The dots and backgrounds write their own svg
 * element with a fixed size and color.
 */
namespace BrideMex.Account.Application.Common.Constants;

/// <summary>
/// The project's own icons, as SVG markup.
/// </summary>
public static class BrideMexIcons
{
    /// <summary>
    /// Shared 24 by 24 opening tag. Fill currentColor makes shapes without their own fill take the
    /// surrounding CSS text color, so LOADING, PERSON_AVATAR and the other plain paths recolor with
    /// their container.
    /// </summary>
    private const string Open = "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\" width=\"24\" height=\"24\" fill=\"currentColor\">";

    public const string LOADING = Open + "<path d=\"M12 4V1L8 5l4 4V6a6 6 0 1 1-6 6H4a8 8 0 1 0 8-8z\"/></svg>";
    /// <summary>
    /// The circle and the letter have fixed fills, the circle matching
    /// BrideMexColors.Purple.Default, so this icon ignores the text color.
    /// </summary>
    public const string BRIDEMEX_ICON = Open + "<circle cx=\"12\" cy=\"12\" r=\"10\" fill=\"#6B4EFF\"/><text x=\"12\" y=\"16\" font-size=\"11\" text-anchor=\"middle\" fill=\"#fff\">B</text></svg>";
    public const string PERSON_AVATAR = Open + "<path d=\"M12 12a4 4 0 1 0 0-8 4 4 0 0 0 0 8zm0 2c-2.7 0-8 1.3-8 4v2h16v-2c0-2.7-5.3-4-8-4z\"/></svg>";
    public const string KYC_IDENTITY = Open + "<path d=\"M3 5h18v14H3zm2 2v10h14V7zm2 2h4v4H7zm6 0h4v1h-4zm0 2h4v1h-4z\"/></svg>";
    public const string CLOUD_SIM_CARD = Open + "<path d=\"M6 2h8l6 6v12a2 2 0 0 1-2 2H6a2 2 0 0 1-2-2V4a2 2 0 0 1 2-2zm2 10v6h8v-6z\"/></svg>";
    public const string VIRTUAL_NUMBER = Open + "<path d=\"M6.6 10.8a15 15 0 0 0 6.6 6.6l2.2-2.2a1 1 0 0 1 1-.25 11.4 11.4 0 0 0 3.6.57 1 1 0 0 1 1 1V20a1 1 0 0 1-1 1A17 17 0 0 1 3 4a1 1 0 0 1 1-1h3.5a1 1 0 0 1 1 1c0 1.25.2 2.45.57 3.57a1 1 0 0 1-.25 1z\"/></svg>";
    /// <summary>
    /// There is no viewBox, so the dots draw at a fixed 8 by 8 pixels and keep their own colors.
    /// </summary>
    public const string LICAL_DOT = "<svg width=\"8\" height=\"8\"><circle cx=\"4\" cy=\"4\" r=\"4\" fill=\"#6B4EFF\"/></svg>";
    public const string GREEN_DOT = "<svg width=\"8\" height=\"8\"><circle cx=\"4\" cy=\"4\" r=\"4\" fill=\"#2DCA73\"/></svg>";
    /// <summary>
    /// A width and height of 100% with preserveAspectRatio none stretch the single rect to fill
    /// whatever box holds it.
    /// </summary>
    public const string SIM_CARD_TYPE_BG_DENSE_PURPLE = "<svg width=\"100%\" height=\"100%\" preserveAspectRatio=\"none\"><rect width=\"100%\" height=\"100%\" fill=\"#EFEBFF\"/></svg>";
    public const string SIM_CARD_TYPE_BG_DENSE_GREEN = "<svg width=\"100%\" height=\"100%\" preserveAspectRatio=\"none\"><rect width=\"100%\" height=\"100%\" fill=\"#E6F9EE\"/></svg>";
    /// <summary>
    /// The three status icons give the circle and the white mark fixed colors, so they look the
    /// same anywhere.
    /// </summary>
    public const string WITHDRAW_HISTORY_DETAIL_SUCCESSFUL = Open + "<circle cx=\"12\" cy=\"12\" r=\"10\" fill=\"#2DCA73\"/><path d=\"M7 12l3 3 7-7\" stroke=\"#fff\" stroke-width=\"2\" fill=\"none\"/></svg>";
    public const string WITHDRAW_HISTORY_DETAIL_PENDING = Open + "<circle cx=\"12\" cy=\"12\" r=\"10\" fill=\"#FFB020\"/><path d=\"M12 7v5l3 3\" stroke=\"#fff\" stroke-width=\"2\" fill=\"none\"/></svg>";
    public const string WITHDRAW_HISTORY_DETAIL_FAILED = Open + "<circle cx=\"12\" cy=\"12\" r=\"10\" fill=\"#F04438\"/><path d=\"M8 8l8 8M16 8l-8 8\" stroke=\"#fff\" stroke-width=\"2\"/></svg>";
}
