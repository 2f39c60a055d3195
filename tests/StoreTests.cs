/*
 * Drives the store scene, the analytics events and the link and log helpers through Scenes.
 * Billing sets prices and decides whether the next purchase is paid, so the test prepares it
 * before opening the store or clicking. Hints are checked on PlayerManager.PlayerInstance, and
 * again after PlayerManager.Load reads the save. Events are read back from UnityAnalytics.Events,
 * which Scenes.Reset clears.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Store;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.Scenes;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

namespace Tests
{
    // Jobs 14 and 16: the store, analytics and links
    public class StoreTests
    {
        [Fact]
        public void StoreShowsPricesAndGrantsOnlyPaidPacks()
        {
            Start();
            // Only pack 2 gets a price, so pack 1's price text stays empty.
            Billing.SetPrice("hint_pack_2", "$1.99");
            Open("Store");
            var store = Find<StoreController>();
            Assert.Equal("opened_store", UnityAnalytics.Events.Last().name);
            Assert.Equal(("", "$1.99"), (store.HintPack1PriceText.text, store.HintPack2PriceText.text));

            // No purchase has been paid yet, so this click grants nothing and the player keeps the
            // 5 starting hints.
            Click(store.HintPack4Button);
            Assert.Equal(5, PlayerManager.PlayerInstance.Hints);
            foreach (var button in new[] { store.HintPack1Button, store.HintPack2Button, store.HintPack3Button, store.HintPack4Button })
            {
                Billing.PayNextPurchase();
                Click(button);
            }
            // Each paid click adds its pack: 5 + 10 + 25 + 60 + 100 = 200.
            Assert.Equal(5 + 10 + 25 + 60 + 100, PlayerManager.PlayerInstance.Hints);
            // An unknown product id returns -1. The reload then shows that the 200 hints were
            // saved.
            Assert.Equal(-1, store.OnSuccess("hint_pack_5"));
            PlayerManager.Load();
            Assert.Equal(200, PlayerManager.PlayerInstance.Hints);
        }

        [Fact]
        public void AnalyticsKnowsThePlayerAndLevelsAndLinksOpen()
        {
            Start();
            // The user id must not be empty, and it stays the same across a relaunch on the same
            // saves.
            var id = UnityAnalytics.UserId;
            Assert.NotEmpty(id);
            Relaunch();
            Assert.Equal(id, UnityAnalytics.UserId);

            GameTests.Win(1, 1);
            var won = UnityAnalytics.Events.Single(e => e.name == "level_won").data;
            Assert.Equal((1, "ANIMALS", 1, 0), (won["level_set"], won["theme"], won["level"], won["hints_used"]));

            // Console output is captured while the link and log helpers run, and the old writer is
            // put back before the asserts.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            GlobalUtils.PlayWordslide();
            GlobalUtils.PlayGriddition();
            GlobalUtils.WrappedLogger("logged");
            GlobalUtils.WrappedLogFormat("{0} of {1}", 1, 2);
            Console.SetOut(console);
            Assert.Equal(new[] { "went_to_wordslide", "went_to_griddition" }, UnityAnalytics.Events.TakeLast(2).Select(e => e.name));
            Assert.Contains("wordslide", output.ToString());
            Assert.Contains("griddition", output.ToString());
            Assert.Contains("logged", output.ToString());
            Assert.Contains("1 of 2", output.ToString());
        }
    }
}
