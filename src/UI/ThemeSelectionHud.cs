/*
 * Wires the theme selection screen's settings and store buttons, each playing the menu sound and
 * loading its scene by name. This screen has no back button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ThemeSelectionHud : MonoBehaviour
    {
        public Button SettingsButton;
        public Button StoreButton;

        private void Awake()
        {
            SettingsButton.onClick.AddListener(GoSettings);
            StoreButton.onClick.AddListener(GoStore);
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
