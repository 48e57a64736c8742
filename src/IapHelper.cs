/*
 * Wraps a static store controller for product lookup and purchase confirmation; until it is set,
 * lookups return null and confirmations do nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 内购助手
/// </summary>
public sealed partial class IapHelper : StoreListener
{

    static IStoreController storeController = null;
    /// <summary>
    /// 初始化过内购插件
    /// </summary>
    public bool IsInitialized { get { return m_IsInitialized; } }

    public Product GetProduct(string productId)
    {
        if (storeController != null)
        {
            // Matches on the store-specific ID, not the product's general ID.
            return storeController.products.WithStoreSpecificID(productId);
        }
        return null;
    }

    public void PurchaseFinish(Product product)
    {
        if (storeController != null)
        {
            storeController.ConfirmPendingPurchase(product);
        }
    }

}
