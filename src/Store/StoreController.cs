/*
 * Store screen that forwards hint-pack button presses to PurchaseManager by product id and credits
 * hints when a purchase succeeds. The ids "hint_pack_1" to "hint_pack_4" tie together buttons,
 * price labels and success handlers, so an id changed in one place must change in all three.
 * OnSuccess, OnFail and SetPriceTexts are the public entry points; opening the screen is reported
 * to analytics from Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Analytics;

namespace Assets.Scripts.Store
{
    public class StoreController : MonoBehaviour
    {
        public PurchaseManager Manager;

        public Button HintPack1Button;
        public Button HintPack2Button;
        public Button HintPack3Button;
        public Button HintPack4Button;

        public Text HintPack1PriceText;
        public Text HintPack2PriceText;
        public Text HintPack3PriceText;
        public Text HintPack4PriceText;

        void Awake()
        {
            HintPack1Button.onClick.AddListener(AddHintPack1);
            HintPack2Button.onClick.AddListener(AddHintPack2);
            HintPack3Button.onClick.AddListener(AddHintPack3);
            HintPack4Button.onClick.AddListener(AddHintPack4);

            AnalyticsManager.OpenedStore();
        }

        void AddHintPack1()
        {
            // The click sound plays before the purchase is requested, whatever its outcome.
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            Manager.BuyConsumable("hint_pack_1");
        }

        void AddHintPack2()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            Manager.BuyConsumable("hint_pack_2");
        }

        void AddHintPack3()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            Manager.BuyConsumable("hint_pack_3");
        }

        void AddHintPack4()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            Manager.BuyConsumable("hint_pack_4");
        }

        int SuccessHintPack1()
        {
            // IncreaseHints also saves the player record; the returned count matches the amount
            // credited.
            PlayerManager.PlayerInstance.IncreaseHints(10);

            return 10;
        }

        int SuccessHintPack2()
        {
            PlayerManager.PlayerInstance.IncreaseHints(25);

            return 25;
        }

        int SuccessHintPack3()
        {
            PlayerManager.PlayerInstance.IncreaseHints(60);

            return 60;
        }

        int SuccessHintPack4()
        {
            PlayerManager.PlayerInstance.IncreaseHints(100);

            return 100;
        }

        /// <summary>
        /// Labels show whatever price strings the manager returns at the moment of the call.
        /// </summary>
        public void SetPriceTexts()
        {
            HintPack1PriceText.text = Manager.GetPriceText("hint_pack_1");
            HintPack2PriceText.text = Manager.GetPriceText("hint_pack_2");
            HintPack3PriceText.text = Manager.GetPriceText("hint_pack_3");
            HintPack4PriceText.text = Manager.GetPriceText("hint_pack_4");
        }

        public int OnSuccess(string sku)
        {
            Debug.LogFormat("SUCCESS {0}", sku);

            switch (sku)
            {
                case "hint_pack_1":
                    return SuccessHintPack1();
                case "hint_pack_2":
                    return SuccessHintPack2();
                case "hint_pack_3":
                    return SuccessHintPack3();
                case "hint_pack_4":
                    return SuccessHintPack4();
                default:
                    // An unknown id credits nothing and returns -1, so a negative result marks an
                    // unrecognised product.
                    return -1;
            }
        }

        public void OnFail(string sku)
        {
            Debug.LogFormat("FAIL {0}", sku);
        }
    }
}
