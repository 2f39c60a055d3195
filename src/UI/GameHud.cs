/*
 * Wires the in-game header buttons to the Level and shows the level set's theme and the level
 * number. The back button leaves without resetting progress, and isGoingBack ignores repeat taps.
 */
using System.Linq;
using Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class GameHud : MonoBehaviour
    {
        public Button BackButton;
        public Button SettingsButton;
        public Button StoreButton;
        public Button UseHintButton;

        public Text LevelTheme;
        public Text LevelNumber;

        public Level Level;

        private bool isGoingBack;

        private void Start()
        {
            BackButton.onClick.AddListener(GoBack);
            SettingsButton.onClick.AddListener(GoSettings);
            StoreButton.onClick.AddListener(GoStore);
            UseHintButton.onClick.AddListener(UseHint);

            // First throws if no set matches ParentNumber.
            var set = SaveLoadManager.LevelSets.First(x => x.Number == Level.LevelData.ParentNumber);
            LevelTheme.text = set.Theme;
            LevelNumber.text = string.Format("LEVEL {0}", Level.LevelData.Number);
        }

        private void UseHint()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            Level.UseHint();
        }

        private void GoBack()
        {
            if (isGoingBack)
            {
                return;
            }

            isGoingBack = true;
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            // With shouldReset false and no delay, the level's current state is saved as it is.
            StartCoroutine(Level.GoBack(false, 0));
        }

        private void GoSettings()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            Level.GoSettings();
        }

        private void GoStore()
        {
            // Saves the level before the scene change so progress is persisted.
            SaveLoadManager.SaveLevel(Level.LevelData);
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadScene("Store");
        }
    }
}
