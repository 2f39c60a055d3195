using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Analytics;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Runs one level: spawns word clouds, handles dragging, switches the timer between choosing
    /// and spelling, and ends on win or loss.
    /// </summary>
    public class Level : MonoBehaviour, ILevel
    {
        // The minimum distance two objects can be apart upon releasing one into the words
        private const float CLOSEST_SPAWN_TO_OTHER = 3f;

        // the amount of words at which to speed up for the last words to appear quickly
        private const int SPEED_UP_IF_UNDER = 6;

        public GameObject WordCloudPrefab;
        public Timer Timer { get; set; }
        public WordCloudSpawnBounds SpawnBounds;
        public GameFinishedHud GameFinishedHud;
        public GameObject WinParticles;
        public GameObject NewThemeHud;
        public GameObject Hud;
        public CompletionMeter CompletionMeter;
        public WordEntry WordEntry;

        [HideInInspector]
        public WordCloud Selected;
        [HideInInspector]
        public LevelData LevelData { get; set; }
        [HideInInspector]
        public LevelSet LevelSet { get; set; }
        [HideInInspector]
        public bool ShouldSpeedUpIfInvisible { get; set; }
        [HideInInspector]
        public bool IsLevelFinished { get; set; }

        /// <summary>
        /// True once every word is solved; LevelSet asks for all words, not a subset.
        /// </summary>
        public bool IsWon => LevelSet.IsEnoughCorrect(LevelData);

        private List<WordCloud> cloudInstances = new List<WordCloud>();
        private bool hasNotifiedEnd;


        void Awake()
        {
            // get objects
            LevelData = App.Instance.CurrentLevel;
            // Both values come from App, so App must set them before this scene loads.
            LevelSet = App.Instance.CurrentLevelSet;


            // if this level has no more words to display then reset it (we should speed through this when we get to it)
            if (LevelData.SolvedCount >= LevelData.Words.Count())
            {
                // A fully solved level replays from scratch instead of opening already won.
                LevelData.Reset(LevelSet.SecondsToSelect);
            }


            Timer = GameObject.FindWithTag("Timer").GetComponent<Timer>();
            Timer.Level = this;
            // A level always opens in the choosing phase.
            Timer.SetState(Timer.TimerState.CHOOSING);


            // if this is the first attempt of the first level, let us show some animations!
            if (LevelData.Number == 1 && LevelSet.Number != 1 && !LevelData.IsDirty(LevelSet))
            {
                // Shown only on the untouched first level of a set other than set 1.
                NewThemeHud.SetActive(true);
            }
        }

        void Start()
        {
            WordEntry.Level = this;


            // spawn the wordclouds
            var positions = new List<Vector2>();

            // One position per word, including solved ones, so positions[i] lines up with
            // Words[i].
            for (int i = 0; i < LevelData.Words.Count; i++)
            {
                positions.Add(SpawnBounds.GetSpawnPosition());
            }


            for (int i = 0; i < LevelData.Words.Count; i++)
            {
                var word = LevelData.Words[i];

                // Solved words get no cloud, so resuming shows only what is left.
                if (word.State == Word.WordState.SOLVED) { continue; }

                var cloudInstance = Instantiate(WordCloudPrefab, positions[i], Quaternion.identity, null);

                var cloud = cloudInstance.GetComponent<WordCloud>();

                // this will align the word to the cloud and display the graphics for it (displays how many correct letters it has etc)
                cloud.Word = word;
                cloud.Level = this;

                if (word.State == Word.WordState.BEING_GUESSED)
                {
                    // if we already have this word started then we must select it to continue
                    WordEntry.SelectWordCloud(cloud);
                }
                else
                {
                    // The started word goes to WordEntry and stays out of cloudInstances, so it is
                    // never recycled or picked at random.
                    cloudInstances.Add(cloud);
                }
            }

            // this is used to increase the speed of the last few words flying by
            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;


            // Resumes the saved remaining time instead of a fresh countdown.
            Timer.Seconds = LevelData.Seconds;
        }

        // goes back to the previous scene
        // allow a delay for presentation reasons
        public IEnumerator GoBack(bool shouldReset, float seconds = 3f)
        {
            // The delay lets the end animation play before leaving.
            yield return new WaitForSeconds(seconds);

            // should we reset this levels data (number of words correct etc)
            if (shouldReset)
            {
                // our level wasnt won (meaning we ran out of time)
                LevelData.Reset(LevelSet.SecondsToSelect);
            }

            // Saved even after a reset, so a lost attempt leaves no partial progress.
            SaveLoadManager.SaveLevel(LevelData);
            App.Instance.LoadPreviousScene();
        }

        public void GoSettings()
        {
            SaveLoadManager.SaveLevel(LevelData);
            App.Instance.LoadScene("Settings");
        }

        private IEnumerator SlideInGameFinishedHud()
        {
            // delay so that we can set of animations etc
            yield return new WaitForSeconds(3f);

            GameFinishedHud.gameObject.SetActive(true);
        }


        void Update()
        {
            // hasNotifiedEnd makes win handling, analytics and unlocking run only once.
            if (IsWon && !hasNotifiedEnd)
            {
                LevelData.HasBeenWon = true;
                AnalyticsManager.LevelWon(LevelSet, LevelData);

                SaveLoadManager.UnlockNextLevel(LevelData);

                GameFinishedHud.IsWinner = true;
                StartCoroutine(SlideInGameFinishedHud());

                hasNotifiedEnd = true;
                IsLevelFinished = true;

                Timer.gameObject.SetActive(false);

                // particles
                if (WinParticles != null) { WinParticles.SetActive(true); }

                // here we just wan't to simulate the words going past until we win
                return;
            }


            // this is a really snazzy if statement
            // essentially what  we are doing here is getting all the clouds that havent been destroyed yet
            // then looping through them and seeing to see if they are outside the boundaries of the level
            // if they are, we need to reset them to the start
            if (cloudInstances.Count == 0)
            {
                // Nothing left to recycle or drag.
                return;
            }

            // Null entries are skipped; clouds leaving on the right re-enter at the restart
            // position.
            foreach (var cloud in cloudInstances.Where(c => c != null).ToArray())
            {
                if (cloud.Body != null && SpawnBounds.IsOutsideRight(cloud.Body.transform.position))
                {
                    cloud.Body.gameObject.transform.position = SpawnBounds.GetRestartPosition();
                }
            }

            // we have a selected cloud so drag it !
            if (Selected != null)
            {
                // Dragging reads one touch per frame; with no touch the cloud stays selected.
                var touch = TouchUtils.GetTouchThisFrame();

                // if nothing is touching then we want to cancel this
                if (!touch.IsSet) { return; }

                // If finger is dragging, move the cloud to that position
                if (touch.TouchObj.phase == TouchPhase.Moved || touch.TouchObj.phase == TouchPhase.Stationary)
                {
                    Selected.Body.MovePosition(touch.TouchPos);
                }

                // if finger is off of the screen, simulate a release for now
                if (touch.TouchObj.phase == TouchPhase.Ended)
                {
                    // try to drop the word onto the current one if there is an attempt
                    if (!WordEntry.WordCloudDropped(Selected))
                    {
                        // A failed drop inside the bounds keeps the cloud but pushes it from close
                        // neighbours; outside, it goes back to the restart position.
                        if (SpawnBounds.IsInsideBounds(Selected.Body.gameObject.transform.position))
                        {
                            // for now we need the distance between all wordclouds, so adjust the released position to be a little further than the one that is close
                            // must dont want to bleed objects on top of each other
                            foreach (var other in cloudInstances.Where(other => other != Selected).ToList())
                            {
                                Vector2 difference = Selected.Body.gameObject.transform.position - other.Body.gameObject.transform.position;
                                var distance = difference.magnitude;

                                if (distance < CLOSEST_SPAWN_TO_OTHER)
                                {
                                    // we need to push this cloud away from the center
                                    var center = new Vector2(other.Body.gameObject.transform.position.x, other.Body.gameObject.transform.position.y);
                                    // Places the cloud exactly 3 units from the other along their
                                    // joining line; a cloud 1 unit right of a neighbour moves to 3
                                    // units right.
                                    var updated = center + difference.normalized * CLOSEST_SPAWN_TO_OTHER;

                                    Selected.Body.MovePosition(updated);
                                }
                            }
                        }
                        else
                        {
                            ResetWordCloudPosition(Selected);
                        }

                        App.Instance.Sound.Play(SoundManager.SoundType.TILE_DOWN);
                    }

                    // we need to re enable the movement of the cloud (we disable it because picking up the cloud requires us to drop it to turn off the colliders)
                    Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = false;

                    // its no longer selected !
                    Selected = null;
                }
            }
        }

        private void ResetWordCloudPosition(WordCloud wordCloud)
        {
            // move the position to somewhere near the middle (not overlapping any boundaries of course!)
            wordCloud.Body.MovePosition(SpawnBounds.GetRestartPosition());
        }

        /// <summary>
        /// Returns false while spelling so only one word is handled at once.
        /// </summary>
        public bool WordCloudSelected(WordCloud wordCloud)
        {
            // this needs to fail if we are in spell mode
            if (WordEntry.IsInSpellMode) { return false; }

            Selected = wordCloud;

            // because we need to drop the wordcloud onto the level without overlapping the word entry, we swap the trigger for the circle collider on the centre
            // we do this so we know the object is being dragged and not dropped yet
            Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = true;

            return true;
        }


        /// <summary>
        /// Choosing running out forces a random word into spelling; spelling running out ends the
        /// current word.
        /// </summary>
        public void TimerFinished()
        {
            if (WordEntry.IsInSpellMode)
            {
                // current word has completed - the timer has run out for the user
                WordEntry.FinishCurrentWord();

                Timer.Seconds = LevelSet.SecondsToSelect;
                Timer.SetState(Timer.TimerState.CHOOSING);
            }
            else
            {
                // reset the selected word
                if (Selected != null)
                {
                    // Restores the collider state set in WordCloudSelected so a dragged cloud is
                    // not left as a trigger.
                    Selected.Body.gameObject.transform.position = SpawnBounds.GetRestartPosition();
                    Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = false;

                    Selected = null;
                }

                // pick out a random word and place else put it in the word slot
                WordEntry.SelectWordCloud(RandomUtils.GetRandomElement(cloudInstances));

                // The forced word gets the full solving time.
                Timer.Seconds = LevelSet.SecondsToSolve;

                // the user has not missed the word selection so we can move on
                Timer.SetState(Timer.TimerState.SPELLING);
            }
        }

        public void UseHint()
        {
            // only works in spell mode
            if (WordEntry.IsInSpellMode)
            {
                // With no hints left the store opens instead.
                if (PlayerManager.PlayerInstance.Hints <= 0)
                {
                    App.Instance.LoadScene("Store");
                }
                else
                {
                    WordEntry.UseHint();
                    LevelData.HintsUsed++;

                    PlayerManager.PlayerInstance.UseHint();
                }
            }
        }

        /// <summary>
        /// Removes the cloud, marks the word solved, returns to choosing and saves.
        /// </summary>
        public void WordCloudSolved(Word word)
        {
            // just remove for now
            cloudInstances.RemoveAll(c => c.Word == word);

            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;

            // we got the correct answer for the word
            word.State = Word.WordState.SOLVED;

            Timer.Seconds = LevelSet.SecondsToSelect;
            Timer.SetState(Timer.TimerState.CHOOSING);

            CompletionMeter.WordSolved();

            SaveLoadManager.SaveLevel(LevelData);
        }

        public void WordCloudUnsolved(Word word)
        {
            // lost the game
            // on lost we want to show the failed screen and turn off the timer to disallow for more play
            // the user must exit the level and then retry from there
            AnalyticsManager.LevelLost(LevelSet, LevelData, word);
            // The failed word's cloud leaves the pool; the level then stops and shows the loss
            // screen.
            cloudInstances.RemoveAll(c => c.Word == word);

            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;

            Timer.Seconds = LevelSet.SecondsToSelect;
            Timer.SetState(Timer.TimerState.CHOOSING);

            SaveLoadManager.SaveLevel(LevelData);

            Hud.SetActive(false);
            GameFinishedHud.IsWinner = false;
            GameFinishedHud.gameObject.SetActive(true);
            IsLevelFinished = true;
            // Timer is disabled so play cannot continue; the player must exit and retry.
            Timer.gameObject.SetActive(false);

            App.Instance.Sound.Play(SoundManager.SoundType.GAME_LOST);
        }

        public void NewWordCloudInSpeller()
        {
        }
    }
}
