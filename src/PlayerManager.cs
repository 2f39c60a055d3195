/*
 * Keeps one shared player record (rating answer, hint count, play count, sound flag) and persists
 * it as a single binary file in Unity's persistent data folder. Each PlayerData method changes one
 * field and then calls Save, so the file follows each change. Load replaces PlayerInstance only
 * when the file exists, so a first run relies on an instance being set elsewhere.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Scripts
{
    public static class PlayerManager
    {
        [Serializable]
        public class PlayerData
        {
            public RatingType Rating;
            public int Hints;
            public int PlayCount;
            public bool IsSoundOn;

            public void UseHint()
            {
                Hints--;

                Save();
            }

            public void IncreaseHints(int amount)
            {
                Hints += amount;

                Save();
            }

            public void ToggleSound()
            {
                IsSoundOn = !IsSoundOn;

                Save();
            }

            public void IncrementPlayCount()
            {
                PlayCount++;

                Save();
            }

            public void AnswerRating(RatingType rating)
            {
                Rating = rating;

                Save();
            }
        }

        public enum RatingType
        {
            NEVER,
            LATER,
            RATED
        }

        /// <summary>
        /// Save always writes this static field, not the PlayerData object whose method triggered
        /// it, so mutations only persist when they are made on this instance.
        /// </summary>
        public static PlayerData PlayerInstance;

        static BinaryFormatter binaryFormatter = new BinaryFormatter();

        const string PLAYER_FILE_NAME = "player";

        public static void Load()
        {
            string path = Path.Combine(Application.persistentDataPath, PLAYER_FILE_NAME);

            if (File.Exists(path))
            {
                using (FileStream file = File.Open(path, FileMode.Open))
                {
                    PlayerInstance = (PlayerData)binaryFormatter.Deserialize(file);
                }
            }
        }

        public static void Save()
        {
            // File.Create truncates any existing file, so each save replaces the whole record.
            using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, PLAYER_FILE_NAME)))
            {
                binaryFormatter.Serialize(file, PlayerInstance);
            }
        }
    }
}
