/*
 * Intro panel for a new theme. On activation it shows the level set's image and theme name and
 * pauses the level timer until Play slides the panel out and resumes the timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class NewThemeController : MonoBehaviour
    {
        public Animator Anim;
        public Level Level;
        public Image Image;
        public Text ThemeName;
        public Button PlayButton;

        /// <summary>
        /// Reads Level.LevelSet and Level.Timer, which Level.Awake assigns before it activates this
        /// panel.
        /// </summary>
        void Awake()
        {
            // get attributes from level set
            Image.sprite = Resources.Load<Sprite>(Level.LevelSet.FullImagePath);
            ThemeName.text = Level.LevelSet.Theme;

            // slide out on touch
            PlayButton.onClick.AddListener(Play);
            Level.Timer.IsPaused = true;
        }


        private void Play()
        {
            Anim.SetTrigger("out");
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            Level.Timer.IsPaused = false;
        }
    }
}
