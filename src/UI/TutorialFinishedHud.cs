/*
 * Sets up the tutorial's end panel. It finds the level by tag, shows the level set's image, and
 * sends the back button to ThemeSelection rather than the previous scene.
 */
using Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class TutorialFinishedHud : MonoBehaviour
    {
        public Image Image;
        public Button BackButton;

        public ILevel Level;

        public Animator SlideInAnimator;

        private void Awake()
        {
            Level = GameObject.FindWithTag("Level").GetComponent<ILevel>();

            Image.sprite = Resources.Load<Sprite>(Level.LevelSet.FullImagePath);
            BackButton.onClick.AddListener(GoBack);
        }

        private void OnEnable()
        {
            // Replays the slide-in each time the panel is activated.
            SlideInAnimator.SetTrigger("reanimate");
        }

        private void GoBack()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            App.Instance.LoadScene("ThemeSelection");
        }
    }
}
