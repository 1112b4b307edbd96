// Stand-in for the studio's wrapper of the store's billing. No store exists here: every purchase
// and subscription answers unpaid. Only a test's own call (SetPaidForTest) may make purchases
// succeed; then the pack's gems are delivered and SDKEventID.OnPurchaseSuccess goes out.
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>Events of the SDK; they take 20000 and up.</summary>
    public enum SDKEventID
    {
        OnPurchaseSuccess = 20000,
    }

    /// <summary>Stand-in for in-app purchases.</summary>
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        private bool m_PaidForTest;

        public Subscriber subscriber = new Subscriber();

        /// <summary>For tests only: makes the following purchases succeed (or fail again).</summary>
        public void SetPaidForTest(bool paid)
        {
            m_PaidForTest = paid;
        }

        public void DoPurchase(TDPurchase item)
        {
            if (!m_PaidForTest)
            {
                Log.i("[Billing stand-in] purchase " + item.id + " not paid");
                return;
            }
            Log.i("[Billing stand-in] purchase " + item.id + " paid");
            PlayerInfoMgr.AddGems(item.itemNum);
            TSingleton<EventSystem>.S.Send(SDKEventID.OnPurchaseSuccess, item.id);
        }
    }

    /// <summary>Stand-in for the store's subscriptions: never paid.</summary>
    public class Subscriber
    {
        public void MakePurchase(string productId, string productType, object payload)
        {
            Log.i("[Billing stand-in] subscription " + productId + " (" + productType + ") not paid");
        }
    }

    /// <summary>Stand-in for the store catalogue: prices come from the purchase table.</summary>
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        public string GetPriceText(TDPurchase item)
        {
            return item.price;
        }
    }
}
