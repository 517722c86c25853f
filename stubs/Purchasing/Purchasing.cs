// Stand-in for Unity IAP (UnityEngine.Purchasing): failure reasons and a store that answers unpaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    // No money moves here: every purchase is declined and a restore finds nothing. Only a test's own
    // call to AnswerPaidForTest(true) makes purchases go through (and be found by a restore) until
    // the next Engine.Reset.
    public static class StoreStandIn
    {
        static bool _paid;
        static readonly List<string> _owned = new List<string>();

        static StoreStandIn()
        {
            Engine.OnReset += () => { _paid = false; _owned.Clear(); };
        }

        public static void AnswerPaidForTest(bool paid) => _paid = paid;

        // True when bought; otherwise reason says why not.
        public static bool Purchase(string productId, out PurchaseFailureReason reason)
        {
            reason = PurchaseFailureReason.PaymentDeclined;
            if (string.IsNullOrEmpty(productId)) reason = PurchaseFailureReason.ProductUnavailable;
            else if (_paid)
            {
                if (!_owned.Contains(productId)) _owned.Add(productId);
                Debug.Log($"[Store] purchase of {productId} paid");
                return true;
            }
            Debug.Log($"[Store] purchase of {productId} failed: {reason}");
            return false;
        }

        // The products bought earlier (none unless a test let purchases through).
        public static List<string> RestorePurchases()
        {
            Debug.Log(_owned.Count == 0 ? "[Store] restore found nothing" : "[Store] restored " + string.Join(", ", _owned));
            return new List<string>(_owned);
        }
    }
}
