namespace BrideMex.SharedUI;

public static class Variables
{
    /// <summary>Names of the analytics events sent by name.</summary>
    public enum AnalyticsEvents
    {
        Web_PurchaseCloudSimCard_Basket
    }
}
