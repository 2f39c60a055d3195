/*
 * Wires the level selection header. Back returns to the previous scene, while settings and store
 * load their scenes by name, each after the menu click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class LevelSelectionHud : MonoBehaviour
    {
        public Button BackButton;
        public Button SettingsButton;

        public Button StoreButton;

        private void Awake()
        {
            BackButton.onClick.AddListener(GoBack);
            SettingsButton.onClick.AddListener(GoSettings);
            StoreButton.onClick.AddListener(GoStore);
        }

        /// <summary>
        /// Goes back through App's scene history rather than to a fixed scene name.
        /// </summary>
        private void GoBack()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadPreviousScene();
        }

        private void GoSettings()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadScene("Settings");
        }

        private void GoStore()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadScene("Store");
        }
    }
}
