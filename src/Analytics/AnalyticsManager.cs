/*
 * Reports game events to Unity Analytics as named custom events. Init gives the service a user id
 * kept in PlayerPrefs. Each event method builds a string-keyed parameter dictionary and sends it;
 * the two level events share the dictionary built by LevelEventData.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game;
using UnityEngine;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

namespace Assets.Scripts.Analytics
{
    /// <summary>
    /// Sends one custom event per thing worth knowing, tagged with the player's id.
    /// </summary>
    public static class AnalyticsManager
    {
        /// <summary>
        /// The id is made on the first launch and kept in PlayerPrefs, so it stays the same.
        /// </summary>
        public static void Init()
        {
            // PlayerPrefs.GetString gives an empty string for a key never set. The first launch
            // therefore makes and stores a new id, and later launches reuse the stored one.
            var userId = PlayerPrefs.GetString(App.USER_ID_KEY);
            if (string.IsNullOrEmpty(userId))
            {
                userId = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(App.USER_ID_KEY, userId);
            }

            UnityAnalytics.SetUserId(userId);
        }

        public static void LevelWon(LevelSet levelSet, LevelData levelData)
        {
            UnityAnalytics.CustomEvent("level_won", LevelEventData(levelSet, levelData));
        }

        public static void LevelLost(LevelSet levelSet, LevelData levelData, Word word)
        {
            var data = LevelEventData(levelSet, levelData);
            // The word the level was lost on is added to a fresh dictionary from LevelEventData,
            // whose keys never include "word", so Add cannot collide.
            data.Add("word", word.Correct);
            UnityAnalytics.CustomEvent("level_lost", data);
        }

        public static void OpenedStore()
        {
            // Events without parameters still pass an empty dictionary rather than null.
            UnityAnalytics.CustomEvent("opened_store", new Dictionary<string, object>());
        }

        public static void WentToWordSlide()
        {
            UnityAnalytics.CustomEvent("went_to_wordslide", new Dictionary<string, object>());
        }

        public static void WentToGriddition()
        {
            UnityAnalytics.CustomEvent("went_to_griddition", new Dictionary<string, object>());
        }

        private static Dictionary<string, object> LevelEventData(LevelSet levelSet, LevelData levelData)
        {
            // Both level events send these five keys; seconds_left is the level's Seconds value at
            // the moment the event is sent.
            return new Dictionary<string, object>
            {
                { "level_set", levelSet.Number },
                { "theme", levelSet.Theme },
                { "level", levelData.Number },
                { "hints_used", levelData.HintsUsed },
                { "seconds_left", levelData.Seconds }
            };
        }
    }
}
