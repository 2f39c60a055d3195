// Stand-in for the app store's billing service, not the service: it charges no one. Every purchase
// is answered unpaid (failed) unless a test's own call to PayNextPurchase makes the next one pay.
// Its price texts are only those the engine's part gives it with SetPrice.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        static Dictionary<string, string> prices = new Dictionary<string, string>();
        static HashSet<string> products = new HashSet<string>();
        static bool paysNext;

        public static void SetPrice(string productId, string priceText) => prices[productId] = priceText;

        public static void PayNextPurchase() => paysNext = true;

        /// <summary>
        /// Registers the consumable products, then says the store is ready.
        /// </summary>
        public static void Initialize(IEnumerable<string> consumableIds, Action onReady)
        {
            products = new HashSet<string>(consumableIds);
            onReady();
        }

        public static string GetPriceText(string productId) =>
            products.Contains(productId) && prices.TryGetValue(productId, out var text) ? text : "";

        public static void Purchase(string productId, Action<string> onComplete, Action<string> onFailed)
        {
            bool pays = paysNext && products.Contains(productId);
            paysNext = false;
            (pays ? onComplete : onFailed)(productId);
        }
    }
}
