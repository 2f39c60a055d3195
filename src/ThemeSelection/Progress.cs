/*
 * Shows overall completion across all level sets as a rounded percentage and a radial fill.
 */
using Assets.Scripts.Game;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.ThemeSelection
{
    public class Progress : MonoBehaviour
    {
        public Image RadialFill;
        public Text PercentageText;

        void Awake()
        {
            var totalLevels = SaveLoadManager.LevelSets.Sum(ls => ls.Levels.Count);
            var totalWon = SaveLoadManager.LevelSets.Sum(ls => ls.Levels.Where(l => l.HasBeenWon).Count());
            
            // Cast to float before dividing; for example, 30 won of 120 gives 0.25, shown as "25%"
            // with a fill of 0.25.
            var progress = (float)totalWon / totalLevels;

            var perc = progress * 100f;

            PercentageText.text = string.Format("{0:F0}%", perc);
            RadialFill.fillAmount = progress;
        }
    }
}
