using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store's products, bought through the billing service. SKUS[0] removes ads, SKUS[1] unlocks
/// all levels and SKUS[2] unlocks all dresses.
/// </summary>
public class PELDERIXInAppPurchases : MonoBehaviour
{
    [Serializable]
    public class InAppItem
    {
        public string ID;
    }

    public InAppItem[] SKUS;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        if (StoreBilling.Buy(id))
        {
            listener.PurchaseSuccessful(id);
        }
        else
        {
            listener.PurchaseFailed(id);
        }
    }

    // Every product the store says is owned is handed on as a successful purchase.
    public static void restorePurchases(IGSSInAppPurchases listener)
    {
        foreach (string id in StoreBilling.Owned())
        {
            listener.PurchaseSuccessful(id);
        }
    }
}
