using System.Collections.Generic;
using UnityEngine.Purchasing;
using Xunit;

public class SdkTests
{
    [Fact]
    public void StoreStartsAndAnswersPurchaseUnpaid()
    {
        var iap = new IapHelper();
        var failed = new List<PurchaseFailureReason>();
        iap.OnPurchaseFailedHandler = (p, r) => failed.Add(r);
        iap.InitStore(new[] { "gem_60", "gem_300" });

        Assert.True(iap.IsInitialized);
        var product = iap.GetProduct("gem_300");
        Assert.Equal("gem_300", product.definition.id);
        Assert.Null(iap.GetProduct("gem_999"));

        iap.Purchase(product);
        Assert.Equal(new[] { PurchaseFailureReason.PaymentDeclined }, failed);
        Assert.False(product.hasReceipt);
    }

    [Fact]
    public void PaidPurchaseStaysPendingUntilFinished()
    {
        var iap = new IapHelper();
        Product bought = null;
        iap.ProcessPurchaseHandler = e => { bought = e.purchasedProduct; return PurchaseProcessingResult.Pending; };
        iap.InitStore(new[] { "gem_60" });

        UnityPurchasing.Store.Pay("gem_60", "t1", "receipt");
        Assert.Same(iap.GetProduct("gem_60"), bought);
        Assert.Contains(bought, UnityPurchasing.Store.PendingPurchases);

        iap.PurchaseFinish(bought);
        Assert.Empty(UnityPurchasing.Store.PendingPurchases);
    }

    [Fact]
    public void StoreWithoutProductsReportsFailure()
    {
        var iap = new IapHelper();
        var reasons = new List<InitializationFailureReason>();
        iap.OnInitializeFailedHandler = r => reasons.Add(r);
        iap.InitStore(new string[0]);

        Assert.False(iap.IsInitialized);
        Assert.Equal(new[] { InitializationFailureReason.NoProductsAvailable }, reasons);
    }
}
