/*
 * Keeps one level's data on its menu button and shows the level number. The menu reads LevelData
 * back when the button is clicked, so Init must run before any click.
 */
using Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.LevelSelection
{
    public class LevelSelectionItem : MonoBehaviour
    {
        public Text NumberText;
        public Image StateImage;
        [HideInInspector]
        public LevelData LevelData;

        public void Init(LevelData levelData)
        {
            LevelData = levelData;
            NumberText.text = levelData.Number.ToString();
        }
    }
}
