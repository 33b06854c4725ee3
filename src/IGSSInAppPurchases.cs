/// <summary>
/// Told by PELDERIXInAppPurchases how a purchase or a restored product ended.
/// </summary>
public interface IGSSInAppPurchases
{
    void PurchaseFailed(string Id);
    void PurchaseSuccessful(string Id);
}
