using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Store
{
    /// <summary>
    /// Talks to the billing service for the store screen and reports back to its StoreController.
    /// </summary>
    public class PurchaseManager : MonoBehaviour
    {
        public StoreController Controller;

        private static readonly string[] products = { "hint_pack_1", "hint_pack_2", "hint_pack_3", "hint_pack_4" };

        void Start()
        {
            // prices are only known once the service is ready
            Billing.Initialize(products, Controller.SetPriceTexts);
        }

        public void BuyConsumable(string sku)
        {
            Billing.Purchase(sku, OnPurchased, Controller.OnFail);
        }

        public string GetPriceText(string sku)
        {
            return Billing.GetPriceText(sku);
        }

        private void OnPurchased(string sku)
        {
            Controller.OnSuccess(sku);
        }
    }
}
