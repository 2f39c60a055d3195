/*
 * Loads and saves level progress as binary files in the persistent data folder: one file per
 * LevelSet named from its number and theme, plus a single "tutorial" file. LoadLevelSets reads the
 * tutorial file, then rebuilds LevelSets from every file starting with the prefix and sorts them
 * by Number. The save and unlock methods find sets in that list by Number, so it must be loaded
 * first. Progress moves on by unlocking the next level in a set or, after its last level, the next
 * set and its first level.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets.Scripts.Game;

namespace Assets.Scripts
{
    public static class SaveLoadManager
    {
        public static List<LevelSet> LevelSets = new List<LevelSet>();

        public static LevelSet TutorialLevelSet;

        static BinaryFormatter binaryFormatter = new BinaryFormatter();

        const string LEVEL_SET_FILE_NAME_PREFIX = "level_set_";

        static string GetFileNameForLevelSet(LevelSet levelSet)
        {
            // For example, set 3 with theme "Space" is stored as "level_set_3_Space".
            return LEVEL_SET_FILE_NAME_PREFIX + levelSet.Number + "_" + levelSet.Theme;
        }

        /// <summary>
        /// For unlocking the first level of the next LevelSet
        /// </summary>
        static void UnlockNextLevelSet(LevelSet levelSet)
        {
            // Only a set numbered exactly one higher is unlocked; if none exists, as after the
            // final set, nothing changes.
            var nextLevelSet = LevelSets.FirstOrDefault(x => x.Number == levelSet.Number + 1);

            if (nextLevelSet != null)
            {
                nextLevelSet.IsUnlocked = true;
                nextLevelSet.Levels[0].IsUnlocked = true;

                SaveLevelSet(nextLevelSet);
            }
        }

        /// <summary>
        /// For saving the currently won Level
        /// </summary>
        public static void SaveLevel(LevelData levelData)
        {
            // The whole parent set is written, carrying any in-memory changes to its levels; First
            // throws if no loaded set has that ParentNumber.
            var levelSet = LevelSets.First(x => x.Number == levelData.ParentNumber);

            SaveLevelSet(levelSet);
        }

        public static void SaveLevelSet(LevelSet levelSet)
        {
            string fileName = GetFileNameForLevelSet(levelSet);

            using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
            {
                binaryFormatter.Serialize(file, levelSet);
            }
        }

        public static void SaveTutorialLevelSet(LevelSet levelSet)
        {
            string fileName = "tutorial";

            using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
            {
                binaryFormatter.Serialize(file, levelSet);
            }
        }

        public static void LoadLevelSets()
        {
            LoadTutorial();

            // Cleared after the tutorial is read so that repeated calls do not duplicate sets.
            LevelSets.Clear();
            
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            
            FileInfo[] info = dir.GetFiles();

            for (int i = 0; i < info.Length; i++)
            {
                if (info[i].Name.StartsWith(LEVEL_SET_FILE_NAME_PREFIX))
                {
                    using (FileStream file = File.Open(info[i].FullName, FileMode.Open))
                    {
                        LevelSets.Add((LevelSet)binaryFormatter.Deserialize(file));
                    }
                }
            }

            // Directory listing order is not relied on; sorting gives ascending Number.
            LevelSets = LevelSets.OrderBy(x => x.Number).ToList();
        }

        static void LoadTutorial()
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);

            FileInfo[] info = dir.GetFiles();

            for (int i = 0; i < info.Length; i++)
            {
                if (info[i].Name == "tutorial")
                {
                    using (FileStream file = File.Open(info[i].FullName, FileMode.Open))
                    {
                        TutorialLevelSet = (LevelSet)binaryFormatter.Deserialize(file);
                    }
                }
            }
        }

        public static void UnlockNextLevel(LevelData levelData)
        {
            var levelSet = LevelSets.First(x => x.Number == levelData.ParentNumber);

            int nextNumber = levelData.Number + 1;

            // With 20 levels, winning level 20 gives 21, which exceeds the count, so the next set
            // is unlocked instead of a level.
            if (nextNumber > levelSet.Levels.Count)
            {
                UnlockNextLevelSet(levelSet);
            }
            else
            {
                var nextLevelData = levelSet.Levels.First(x => x.Number == nextNumber);

                nextLevelData.IsUnlocked = true;

                SaveLevelSet(levelSet);
            }
        }
    }
}
