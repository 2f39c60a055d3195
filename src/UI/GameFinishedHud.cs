/*
 * Builds the end-of-level panel. It fills in the level image, a random heading and, on a win, the
 * completed level number, then keeps one of three button groups. Its buttons leave, replay,
 * continue, or open the store page of one of two other games. They share isMovingOn, so once one
 * navigation starts, further back, next and replay presses do nothing. Continuing and replaying
 * both reset and save the finished level before GameScene is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class GameFinishedHud : MonoBehaviour
    {
        public Text Heading;
        public Text YouCompleted;
        public Image Image;
        public List<Button> GoBackButtons;
        public List<Button> PlayOtherGameButtons;
        public Button ReplayLevelButton;

        public Button GoNextLevelButton;

        public Level Level;

        public GameObject SuccessButtons;
        public GameObject FailureButtons;
        public GameObject LastLevelButtons;

        public Animator SlideInAnimator;

        [HideInInspector]
        public bool IsWinner;

        private bool isMovingOn;
        /// <summary>
        /// Chosen once per panel by a coin flip, so the button label and PlayOtherGame always
        /// match.
        /// </summary>
        private bool isOtherGameWordslide;

        private void Awake()
        {
            Image.sprite = Resources.Load<Sprite>(Level.LevelSet.FullImagePath);
            // IsWinner is read here in Awake, so its value at that moment decides the heading, the
            // text and which buttons stay.
            Heading.text = IsWinner ? new List<string> { "CONGRATULATIONS!", "YOU ARE A WIZARD!", "WOW!", "WELL DONE!", "GOOD STUFF!" }.GetRandomElement() : new List<string> { "NICE TRY!", "UNLUCKY!" }.GetRandomElement();
            YouCompleted.text = IsWinner ? string.Format("YOU COMPLETED LEVEL {0}", App.Instance.CurrentLevel.Number) : string.Empty;

            isOtherGameWordslide = UnityEngine.Random.value < 0.5f;

            foreach (var button in GoBackButtons)
            {
                button.onClick.AddListener(GoBack);
            }

            foreach (var button in PlayOtherGameButtons)
            {
                button.GetComponentInChildren<Text>().text = "PLAY " + (isOtherGameWordslide ? "WORDSLIDE" : "GRIDDITION");
                button.onClick.AddListener(PlayOtherGame);
            }

            ReplayLevelButton.onClick.AddListener(ReplayLevel);

            // Exactly one button group survives: a win with a next level keeps SuccessButtons, a
            // win on the final level keeps LastLevelButtons, and a loss keeps FailureButtons. Only
            // the success group gets the next-level listener.
            if (IsWinner)
            {
                var nextLevel = GetNextLevel();
                bool isLast = nextLevel == null;
                if (isLast)
                {
                    Destroy(SuccessButtons);
                    Destroy(FailureButtons);
                }
                else
                {
                    Destroy(FailureButtons);
                    Destroy(LastLevelButtons);
                    GoNextLevelButton.onClick.AddListener(GoNextLevel);
                }
            }
            else
            {
                Destroy(SuccessButtons);
                Destroy(LastLevelButtons);
            }
        }

        /// <summary>
        /// Replays the slide-in each time the panel is activated, not only the first time.
        /// </summary>
        private void OnEnable()
        {
            SlideInAnimator.SetTrigger("reanimate");
        }

        /// <summary>
        /// Looks for level Number+1 in the same set, then the first level of set Number+1, and
        /// otherwise returns null. E.g. if set 2 ends at level 10, level 10 leads to Levels[0] of
        /// set 3. First throws if the current level's parent set is missing.
        /// </summary>
        private LevelData GetNextLevel()
        {
            var parent = SaveLoadManager.LevelSets.First(x => x.Number == Level.LevelData.ParentNumber);
            var nextLevelInSet = parent.Levels.FirstOrDefault(x => x.Number == Level.LevelData.Number + 1);

            if (nextLevelInSet == null)
            {
                var nextLevelSet = SaveLoadManager.LevelSets.FirstOrDefault(x => x.Number == parent.Number + 1);
                if (nextLevelSet == null)
                {
                    return null;
                }

                return nextLevelSet.Levels[0];
            }
            else
            {
                return nextLevelInSet;
            }
        }

        /// <summary>
        /// Resets the level and leaves with no delay.
        /// </summary>
        private void GoBack() 
        {
            if (isMovingOn)
            {
                return;
            }

            isMovingOn = true;

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            StartCoroutine(Level.GoBack(true, 0));
        }

        private void GoNextLevel()
        {
            if (isMovingOn)
            {
                return;
            }

            // The next-level listener is added only when GetNextLevel returned a level in Awake.
            var next = GetNextLevel();

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            // Reset and save the level we finished
            Level.LevelData.Reset(App.Instance.CurrentLevelSet.SecondsToSelect);
            SaveLoadManager.SaveLevel(Level.LevelData);
            
            // Move on to the next one
            isMovingOn = true;

            App.Instance.CurrentLevel = next;
            // The set is looked up by the next level's ParentNumber, so moving into a new set
            // updates it too.
            App.Instance.CurrentLevelSet = SaveLoadManager.LevelSets.FirstOrDefault(x => x.Number == next.ParentNumber);

            SceneManager.LoadSceneAsync("GameScene");
        }

        /// <summary>
        /// Not guarded by isMovingOn; it opens the external store page and does not change the
        /// scene.
        /// </summary>
        private void PlayOtherGame()
        {
            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            if (isOtherGameWordslide)
            {
                GlobalUtils.PlayWordslide();
            }
            else
            {
                GlobalUtils.PlayGriddition();
            }
        }

        /// <summary>
        /// Restarts the same level: App's current level is left as it is, and GameScene reloads
        /// after the reset state is saved.
        /// </summary>
        private void ReplayLevel()
        {
            if (isMovingOn)
            {
                return;
            }

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            // Reset and save back to the initial state. Essentially, replaying a level.
            Level.LevelData.Reset(App.Instance.CurrentLevelSet.SecondsToSelect);
            SaveLoadManager.SaveLevel(Level.LevelData);

            // Move on
            isMovingOn = true;
            SceneManager.LoadSceneAsync("GameScene");
        }
    }
}
