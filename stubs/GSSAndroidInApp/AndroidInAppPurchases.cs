// Stand-in for the Android in-app billing plugin: no store and no money. Nothing is ever paid,
// so a purchase request goes unanswered (the listener gets no success call; the plugin's
// listener has no failure callback) and a restore reports no products. Only a test can mark a
// product paid, with MarkPaidForTest; a later purchase of it then succeeds and a restore reports
// it. Every request is written to the host log as "[Billing] ...".
using System.Collections.Generic;
using UnityEngine;

namespace GSSAndroidInApp
{
    public static partial class AndroidInAppPurchases
    {
        static readonly List<string> paid = new List<string>();

        /// <summary>TEST ONLY: marks a product as paid, as if the store account owned it. Nothing
        /// else marks products paid; the game cannot reach this.</summary>
        public static void MarkPaidForTest(string productId)
        {
            if (productId != null && !paid.Contains(productId)) paid.Add(productId);
        }

        /// <summary>A fresh world (Engine.Reset) starts with an account that owns nothing.</summary>
        internal static void Forget() => paid.Clear();

        /// <summary>Asks to buy a product: PurchaseSuccessful(id) only when it is paid; otherwise
        /// the request stays unpaid and nothing is called back.</summary>
        public static void PurchaseItem(string productId, IinAppPurchaseEvents listener)
        {
            bool isPaid = productId != null && paid.Contains(productId);
            Engine.Record("[Billing] PurchaseItem " + productId + (isPaid ? " -> paid" : " -> unpaid"));
            if (isPaid) listener?.PurchaseSuccessful(productId);
        }

        /// <summary>Asks to restore purchases: transactionSuccessfulEvent(id) for each paid product,
        /// then RestoreSuccessful().</summary>
        public static void RestorePurchases(IinAppPurchaseEvents listener)
        {
            Engine.Record("[Billing] RestorePurchases -> " + (paid.Count == 0 ? "none" : string.Join(",", paid)));
            if (listener == null) return;
            foreach (var id in paid) listener.transactionSuccessfulEvent(id);
            listener.RestoreSuccessful();
        }
    }
}
