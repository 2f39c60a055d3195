/*
 * Wires the store screen's buttons. Back returns to App's previous scene and settings loads the
 * Settings scene, each after the menu click sound. No level or player state is saved here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class StoreHud : MonoBehaviour
    {
        public Button BackButton;
        public Button SettingsButton;

        private void Awake()
        {
            BackButton.onClick.AddListener(GoBack);
            SettingsButton.onClick.AddListener(GoSettings);
        }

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
    }
}
