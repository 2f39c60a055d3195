/*
 * Defines a themed set of levels whose difficulty fixes both timer lengths. Equals compares the
 * set's metadata, its unlock flag and each level matched by Number, so a bundled set can be
 * checked against its saved copy. Reset returns every level to a fresh state tied to this set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game
{
    [Serializable]
    public class LevelSet
    {
        /// <summary>
        /// Each value has an entry in both seconds maps, so the lookups below find a key for every
        /// defined value.
        /// </summary>
        public enum DifficultyType
        {
            EASY,
            NORMAL,
            VERY_NORMAL,
            HARD,
            VERY_HARD,
            IMPOSSIBLE
        }

        public enum LanguageType
        {
            ENGLISH
        }

        /// <summary>
        /// Seconds allowed to pick a word before the timer picks one at random. The time gets
        /// shorter as difficulty rises.
        /// </summary>
        private static Dictionary<DifficultyType, float> secondsToSelectMap = new Dictionary<DifficultyType, float>
        {
            {DifficultyType.EASY, 15f},
            {DifficultyType.NORMAL, 10f},
            {DifficultyType.VERY_NORMAL, 7f},
            {DifficultyType.HARD, 6f},
            {DifficultyType.VERY_HARD, 5f},
            {DifficultyType.IMPOSSIBLE, 4f}
        };

        /// <summary>
        /// Seconds allowed to spell the chosen word. Each is longer than the matching select time;
        /// for example, HARD gives 6 seconds to select and 9 to solve.
        /// </summary>
        private static Dictionary<DifficultyType, float> secondsToSolveMap = new Dictionary<DifficultyType, float>
        {
            {DifficultyType.EASY, 20f},
            {DifficultyType.NORMAL, 15f},
            {DifficultyType.VERY_NORMAL, 10f},
            {DifficultyType.HARD, 9f},
            {DifficultyType.VERY_HARD, 8f},
            {DifficultyType.IMPOSSIBLE, 7f}
        };


        private const string IMAGE_DIRECTORY = "Themes/";

        public List<LevelData> Levels;
        public DifficultyType Difficulty;
        public LanguageType Language;
        public string ImagePath;
        public string Theme;
        public int Number;
        public bool IsUnlocked;


        [HideInInspector]
        public float SecondsToSelect { get { return secondsToSelectMap[Difficulty]; } }
        [HideInInspector]
        public float SecondsToSolve { get { return secondsToSolveMap[Difficulty]; } }
        /// <summary>
        /// Plain concatenation: an ImagePath of "x" becomes "Themes/x", which NewThemeController
        /// passes to Resources.Load.
        /// </summary>
        public string FullImagePath { get { return IMAGE_DIRECTORY + ImagePath; } }


        public override int GetHashCode()
        {
            const int p = 16777619;
            int hash = unchecked((int)2166136261);

            hash = (hash * p) ^ Number.GetHashCode();
            // A null Theme contributes 0 instead of throwing.
            hash = (hash * p) ^ (ReferenceEquals(null, Theme) ? 0 : Theme.GetHashCode());
            hash = (hash * p) ^ Language.GetHashCode();

            return hash;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is LevelSet)) { return false; }

            LevelSet ls = (LevelSet)obj;

            if (Levels.Count != ls.Levels.Count) {return false;}
            if (Number != ls.Number) { return false; }
            if (Difficulty != ls.Difficulty) { return false; }
            if (Language != ls.Language) { return false; }
            if (ImagePath != ls.ImagePath) { return false; }
            if (Theme != ls.Theme) { return false; }
            if (IsUnlocked != ls.IsUnlocked) { return false; }

            // now iterate over and see if there are any different levels, if so we probably need to update it otherwise we are okay i think
            for (int i = 0; i < Levels.Count; i++)
            {
                var thisLevel = Levels[i];
                // Levels are matched by Number rather than by position. Because LevelData.Equals
                // ignores progress, play history inside the levels does not change the result.
                var lsLevel = ls.Levels.FirstOrDefault(l => l.Number == thisLevel.Number);

                if (lsLevel == null || !lsLevel.Equals(thisLevel))
                {
                    return false;
                }
            }

            return true;
        }

        public void Reset()
        {
            foreach (var level in Levels)
            {
                level.Reset(SecondsToSelect);

                // ParentNumber links each level back to this set's Number.
                level.ParentNumber = Number;
                level.Seconds = SecondsToSelect;
            }
        }

        public int GetCorrectWordsNeededAtStart(LevelData levelData)
        {
            return levelData.Words.Count;
        }

        public int GetCorrectWordsNeededNow(LevelData levelData)
        {
            // For example, 8 words with 3 solved leaves 5.
            return levelData.Words.Count - levelData.SolvedCount;
        }

        public bool IsEnoughCorrect(LevelData levelData)
        {
            // A level counts as won only when every one of its words is solved.
            return levelData.SolvedCount >= GetCorrectWordsNeededAtStart(levelData);
        }

        public float GetLevelProgress(LevelData levelData)
        {
            // The float cast avoids integer division, so 3 solved of 8 gives 0.375 rather than 0.
            // A level with no words gives NaN.
            return levelData.SolvedCount / (float)GetCorrectWordsNeededAtStart(levelData);
        }
    }
}
