/*
 * Wires the settings back button to play the menu sound and return to the scene App records as
 * previous.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class SettingsHud : MonoBehaviour
    {
        public Button BackButton;

        private void Awake()
        {
            BackButton.onClick.AddListener(GoBack);
        }

        private void GoBack()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadPreviousScene();
        }
    }
}
