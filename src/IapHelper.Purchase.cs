using UnityEngine.Purchasing;

public sealed partial class IapHelper
{
    public override void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // The controller is stored before the base call, so anything the base triggers can already
        // purchase.
        storeController = controller;
        base.OnInitialized(controller, extensions);
    }

    public void Purchase(Product product)
    {
        // A purchase requested before initialization is dropped silently.
        if (storeController != null)
        {
            storeController.InitiatePurchase(product);
        }
    }
}
