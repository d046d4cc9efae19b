namespace BrideMex.SharedUI.Components.Common.SubMenu;

/// <summary>
/// The project's own sub-menu icons, as SVG markup for MudBlazor's Icon parameters.
/// </summary>
public static class Icons
{
    public const string BuyCredit = MudBlazor.Icons.Material.Outlined.AddCard;
    public const string TopupVoucher = MudBlazor.Icons.Material.Outlined.Redeem;
    public const string PurchaseHistory = MudBlazor.Icons.Material.Outlined.ReceiptLong;
    public const string CloseSubMenu = MudBlazor.Icons.Material.Filled.ArrowBack;
}
