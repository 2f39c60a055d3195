/*
 * Fills one theme card from a LevelSet: a difficulty title from a fixed map, the theme text, a
 * won/total count and a sprite loaded from Resources. The set is kept on the item so a click
 * handler can read it later.
 */
using Assets.Scripts.Game;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.ThemeSelection
{
    public class ThemeItem : MonoBehaviour
    {
        public Text DifficultyText;
        public Text ThemeText;
        public Text CompletedText;
        public Image ThemeImage;

        [HideInInspector]
        public LevelSet LevelSet;

        /// <summary>
        /// Built once in the static constructor; a Difficulty with no entry makes the lookup in
        /// Init throw KeyNotFoundException.
        /// </summary>
        static Dictionary<LevelSet.DifficultyType, string> difficultyNameMap;

        static ThemeItem()
        {
            difficultyNameMap = new Dictionary<LevelSet.DifficultyType, string>();

            difficultyNameMap.Add(LevelSet.DifficultyType.EASY, "APPRENTICE");
            difficultyNameMap.Add(LevelSet.DifficultyType.NORMAL, "ACE");
            difficultyNameMap.Add(LevelSet.DifficultyType.VERY_NORMAL, "EXPERT");
            difficultyNameMap.Add(LevelSet.DifficultyType.HARD, "MASTER");
            difficultyNameMap.Add(LevelSet.DifficultyType.VERY_HARD, "GURU");
            difficultyNameMap.Add(LevelSet.DifficultyType.IMPOSSIBLE, "GENIUS");
        }

        public void Init(LevelSet levelSet)
        {
            LevelSet = levelSet;

            DifficultyText.text = difficultyNameMap[levelSet.Difficulty];
            ThemeText.text = levelSet.Theme;

            var totalLevels = levelSet.Levels.Count();
            var totalWon = levelSet.Levels.Where(x => x.HasBeenWon).Count();

            // For example, 7 of 12 levels won shows "7/12".
            CompletedText.text = string.Format("{0}/{1}", totalWon, totalLevels);

            // Resources.Load returns null when nothing is found at FullImagePath, leaving the
            // image without a sprite.
            ThemeImage.sprite = Resources.Load<Sprite>(levelSet.FullImagePath);
        }
    }
}
