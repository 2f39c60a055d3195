/*
 * Tutorial back button that plays the menu click and returns to the theme selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tutorial
{
    public class TutorialHud : MonoBehaviour
    {
        public Button BackButton;

        void Awake()
        {
            BackButton.onClick.AddListener(GoBack);
        }

        void GoBack()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            App.Instance.LoadScene("ThemeSelection");
        }
    }
}
