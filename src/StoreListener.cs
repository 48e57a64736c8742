using System;
using UnityEngine.Purchasing;

/// <summary>
/// The store's listener: starts the store with the product ids and hands its answers to the script
/// handlers.
/// </summary>
public class StoreListener : IStoreListener
{
    protected bool m_IsInitialized = false;

    public Action<InitializationFailureReason> OnInitializeFailedHandler;
    public Action<Product, PurchaseFailureReason> OnPurchaseFailedHandler;
    public Func<PurchaseEventArgs, PurchaseProcessingResult> ProcessPurchaseHandler;

    public void InitStore(string[] productIds)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var id in productIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_IsInitialized = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (OnInitializeFailedHandler != null)
        {
            OnInitializeFailedHandler(error);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Without a handler the purchase stays pending, so the store offers it again rather than
        // losing it.
        if (ProcessPurchaseHandler != null)
        {
            return ProcessPurchaseHandler(e);
        }
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (OnPurchaseFailedHandler != null)
        {
            OnPurchaseFailedHandler(product, reason);
        }
    }
}
