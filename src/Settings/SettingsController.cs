/*
 * Settings screen that shows and toggles the saved sound flag and starts the tutorial level set.
 * Sound is applied by setting AudioListener.volume to 1 or 0 from the flag, both in Awake and
 * after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Assets.Scripts.Settings
{
    public class SettingsController : MonoBehaviour
    {
        public Button SoundButton;
        public Button TutorialButton;
        public Text SoundText;

        void Awake()
        {
            SoundText.text = PlayerManager.PlayerInstance.IsSoundOn ? "ON" : "OFF";
            AudioListener.volume = PlayerManager.PlayerInstance.IsSoundOn ? 1f : 0f;

            SoundButton.onClick.AddListener(SoundToggle);
            TutorialButton.onClick.AddListener(PlayTutorial);
        }

        void SoundToggle()
        {
            PlayerManager.PlayerInstance.ToggleSound();

            PlayerManager.Save();

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            SoundText.text = PlayerManager.PlayerInstance.IsSoundOn ? "ON" : "OFF";
            AudioListener.volume = PlayerManager.PlayerInstance.IsSoundOn ? 1f : 0f;
        }

        void PlayTutorial()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            // Needs SaveLoadManager.TutorialLevelSet to be loaded; First throws if it has no
            // levels.
            App.Instance.CurrentLevelSet = SaveLoadManager.TutorialLevelSet;
            App.Instance.CurrentLevel = SaveLoadManager.TutorialLevelSet.Levels.First();
            App.Instance.LoadScene("Tutorial");
        }
    }
}
