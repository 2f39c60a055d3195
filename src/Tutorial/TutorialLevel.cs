/*
 * Runs the tutorial round. It spawns a drifting cloud for each unsolved word and lets the player
 * drag clouds by touch. A cloud is offered to WordEntry when dropped, or one is picked at random
 * when the choosing timer runs out. Timer switches between CHOOSING and SPELLING through
 * TimerFinished, WordCloudSolved and WordCloudUnsolved, each of which resets Timer.Seconds from
 * LevelSet. Solving a word, or a new word reaching the speller, moves TutorialController to its
 * next state. Progress is saved through SaveLoadManager after each solved or failed word and when
 * leaving the scene, and Update checks LevelSet for the win.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Utils;
using UnityEngine.SceneManagement;
using Assets.Scripts.Game;

namespace Assets.Scripts.Tutorial
{
    public class TutorialLevel : MonoBehaviour, ILevel
    {
        /// <summary>
        /// Minimum distance kept between a dropped cloud and any other drifting cloud; see the
        /// push-apart step in Update.
        /// </summary>
        private const float CLOSEST_SPAWN_TO_OTHER = 3f;

        public GameObject WordCloudPrefab;
        public GameObject GameFinishedHud;
        public GameObject WinParticles;
        public CompletionMeter CompletionMeter;
        public WordEntry WordEntry;
        public WordCloudSpawnBounds SpawnBounds;
        public Timer Timer { get; set; }
        public TutorialController Controller;

        [HideInInspector]
        public LevelData LevelData { get; set; }
        [HideInInspector]
        public LevelSet LevelSet { get; set; }
        [HideInInspector]
        public WordCloud Selected;
        [HideInInspector]
        public bool ShouldSpeedUpIfInvisible { get; set; }

        /// <summary>
        /// Clouds still drifting and open to random selection. Solved and failed words are removed,
        /// and a word restored into the speller is never added.
        /// </summary>
        private List<WordCloud> cloudInstances = new List<WordCloud>();
        /// <summary>
        /// ShouldSpeedUpIfInvisible is true while fewer than this many clouds drift, e.g. 5 clouds
        /// gives true and 6 gives false.
        /// </summary>
        private const int SPEED_UP_IF_UNDER = 6;

        /// <summary>
        /// Guards the win branch of Update so that it runs only once.
        /// </summary>
        private bool hasNotifiedEnd;

        [HideInInspector]
        public bool IsLevelFinished { get; set; }
        /// <summary>
        /// Re-read every frame by Update, so LevelSet alone decides when enough words are correct.
        /// </summary>
        public bool IsWon
        {
            get
            {
                return LevelSet.IsEnoughCorrect(LevelData);
            }
        }

        /// <summary>
        /// Takes the level chosen in App and resets the set's state before anything reads it. Timer
        /// is found by its tag rather than assigned in the inspector.
        /// </summary>
        private void Awake()
        {
            LevelData = App.Instance.CurrentLevel;
            LevelSet = App.Instance.CurrentLevelSet;

            LevelSet.Reset();

            Controller.Level = this;

            Timer = GameObject.FindWithTag("Timer").GetComponent<Timer>();
            Timer.CanFinish = false;
            Timer.Level = this;
            Timer.SetState(Timer.TimerState.CHOOSING);
        }

        private void Start()
        {
            WordEntry.Level = this;

            // One position is taken for every word, solved ones included, so spawnPositions[i]
            // stays aligned with Words[i] in the next loop.
            List<Vector2> spawnPositions = new List<Vector2>();
            for (int j = 0; j < LevelData.Words.Count; ++j)
            {
                spawnPositions.Add(SpawnBounds.GetSpawnPosition());
            }

            for (int i = 0; i < LevelData.Words.Count; ++i)
            {
                var word = LevelData.Words[i];
                if (word.State == Word.WordState.SOLVED)
                {
                    continue;
                }

                var cloudInstance = Instantiate(WordCloudPrefab, spawnPositions[i], Quaternion.identity);
                var wordCloudInstance = cloudInstance.GetComponent<WordCloud>();
                wordCloudInstance.Word = word;
                wordCloudInstance.Level = this;

                // A word saved as BEING_GUESSED goes straight back into the speller. It is kept out of
                // cloudInstances, so it never drifts and can't be picked at random.
                if (word.State == Word.WordState.BEING_GUESSED)
                {
                    WordEntry.SelectWordCloud(wordCloudInstance);
                }
                else
                {
                    cloudInstances.Add(wordCloudInstance);
                }
            }

            // Counts drifting clouds only, so a word restored into the speller does not count
            // toward the threshold.
            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;
            Timer.Seconds = LevelData.Seconds;
        }

        /// <summary>
        /// Coroutine used by the HUD buttons: it waits, optionally resets the level to its start
        /// with SecondsToSelect, saves, then returns to the previous scene. Callers pass 0 seconds
        /// to leave at once.
        /// </summary>
        public IEnumerator GoBack(bool shouldReset, float seconds = 3f)
        {
            yield return new WaitForSeconds(seconds);

            if (shouldReset)
            {
                LevelData.Reset(LevelSet.SecondsToSelect);
            }

            SaveLoadManager.SaveLevel(LevelData);
            App.Instance.LoadPreviousScene();
        }

        /// <summary>
        /// Saves first so the current progress is persisted before the scene changes.
        /// </summary>
        public void GoSettings()
        {
            SaveLoadManager.SaveLevel(LevelData);
            App.Instance.LoadScene("Settings");
        }

        /// <summary>
        /// Shows the finish HUD after a fixed 3 second delay; a lost round shows it at once in
        /// WordCloudUnsolved.
        /// </summary>
        private IEnumerator SlideInGameFinishedHud()
        {
            yield return new WaitForSeconds(3f);

            GameFinishedHud.SetActive(true);
        }

        void Update()
        {
            // Runs on the first frame IsWon is true. Deactivating the Timer object stops its
            // per-frame updates for the rest of the scene.
            if (IsWon && !hasNotifiedEnd)
            {
                LevelData.HasBeenWon = true;
                StartCoroutine(SlideInGameFinishedHud());
                hasNotifiedEnd = true;
                IsLevelFinished = true;

                Timer.gameObject.SetActive(false);
                if (WinParticles != null)
                {
                    WinParticles.SetActive(true);
                }
            }
            else
            {
                // With no drifting clouds left, the rest of the frame is skipped, drag handling
                // included.
                if (cloudInstances.Count == 0)
                {
                    return;
                }

                // Iterates over a snapshot without destroyed clouds. Clouds that pass the right
                // edge wrap back to the restart position.
                foreach (var cloudInstance in cloudInstances.Where(c => c != null).ToArray())
                {
                    if (cloudInstance.Body != null && SpawnBounds.IsOutsideRight(
                        cloudInstance.Body.transform.position
                    ))
                    {
                        cloudInstance.Body.gameObject.transform.position = SpawnBounds.GetRestartPosition();
                    }
                }

                if (Selected != null)
                {
                    // Drag handling runs only while a cloud has been grabbed through
                    // WordCloudSelected.
                    var touchDetails = TouchUtils.GetTouchThisFrame();
                    if (!touchDetails.IsSet)
                    {
                        // Nothing to do this frame.
                        return;
                    }

                    if (touchDetails.TouchObj.phase == TouchPhase.Stationary
                        || touchDetails.TouchObj.phase == TouchPhase.Moved)
                    {
                        Selected.Body.MovePosition(touchDetails.TouchPos);
                    }

                    if (touchDetails.TouchObj.phase == TouchPhase.Ended)
                    {
                        // If WordEntry does not take the dropped cloud, it is kept in bounds and
                        // spaced from the others, then the drop sound plays.
                        if (!WordEntry.WordCloudDropped(Selected))
                        {
                            bool isInsideBounds = SpawnBounds.IsInsideBounds(Selected.Body.gameObject.transform.position);

                            if (isInsideBounds)
                            {
                                // Push-apart: for each other cloud closer than
                                // CLOSEST_SPAWN_TO_OTHER, the selected cloud is moved to the point
                                // exactly that distance away along the line between them. E.g.
                                // selected at (1,0) and other at (0,0): distance 1 < 3, so the
                                // target is (0,0) + (1,0) * 3 = (3,0).
                                var others = cloudInstances
                                    .Where(other => other != Selected)
                                    .ToList();

                                foreach (var other in others)
                                {
                                    Vector2 selectVector = Selected.Body.gameObject.transform.position - other.Body.gameObject.transform.position;
                                    var magnitude = selectVector.magnitude;
                                    if (magnitude < CLOSEST_SPAWN_TO_OTHER)
                                    {
                                        var otherPosition = new Vector2(
                                            other.Body.gameObject.transform.position.x,
                                            other.Body.gameObject.transform.position.y
                                        );

                                        var newPosition = otherPosition + selectVector.normalized * CLOSEST_SPAWN_TO_OTHER;

                                        Selected.Body.MovePosition(newPosition);
                                    }
                                }
                            }
                            else
                            {
                                ResetWordCloudPosition(Selected);
                            }

                            App.Instance.Sound.Play(SoundManager.SoundType.TILE_DOWN);
                        }

                        // Whatever became of the drop, the collider turns solid again and the
                        // selection is cleared, which ends the drag.
                        Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = false;
                        Selected = null;
                    }
                }
            }
        }

        private void ResetWordCloudPosition(WordCloud wordCloud)
        {
            wordCloud.Body.MovePosition(SpawnBounds.GetRestartPosition());
        }

        /// <summary>
        /// Called when a cloud is grabbed, and refused while a word is being spelled. The centre
        /// collider becomes a trigger during the drag, so it passes through other clouds instead of
        /// colliding.
        /// </summary>
        public bool WordCloudSelected(WordCloud wordCloud)
        {
            if (WordEntry.IsInSpellMode)
            {
                return false;
            }

            this.Selected = wordCloud;
            this.Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = true;
            return true;
        }

        /// <summary>
        /// Timer expiry switches phase. When spelling ends, the current word is finished and
        /// choosing starts. When choosing ends, any dragged cloud goes back to the restart position
        /// and a random drifting cloud enters the speller with SecondsToSolve.
        /// </summary>
        public void TimerFinished()
        {
            if (WordEntry.IsInSpellMode)
            {
                WordEntry.FinishCurrentWord();
                Timer.Seconds = LevelSet.SecondsToSelect;
                Timer.SetState(Timer.TimerState.CHOOSING);
            }
            else
            {
                // Reset any old words.
                if (Selected != null)
                {
                    Selected.Body.gameObject.transform.position = SpawnBounds.GetRestartPosition();
                    Selected.CentreInstance.GetComponent<CircleCollider2D>().isTrigger = false;
                    Selected = null;
                }

                WordEntry.SelectWordCloud(cloudInstances.GetRandomElement());
                Timer.Seconds = LevelSet.SecondsToSolve;
                Timer.SetState(Timer.TimerState.SPELLING);
            }
        }

        /// <summary>
        /// Hints apply only in spell mode. With zero or fewer hints the store scene opens and none
        /// is spent; otherwise WordEntry applies the hint before the player's count is lowered.
        /// </summary>
        public void UseHint()
        {
            if (WordEntry.IsInSpellMode)
            {
                if (PlayerManager.PlayerInstance.Hints <= 0)
                {
                    App.Instance.LoadScene("Store");
                    return;
                }

                WordEntry.UseHint();
                PlayerManager.PlayerInstance.UseHint();
            }
        }

        /// <summary>
        /// Removes every cloud for the word from the drifting list, marks the word SOLVED, returns
        /// to choosing and saves, then moves the tutorial to its progress-bar step.
        /// </summary>
        public void WordCloudSolved(Word word)
        {
            cloudInstances.RemoveAll(c => c.Word == word);
            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;
            word.State = Word.WordState.SOLVED;

            Timer.Seconds = LevelSet.SecondsToSelect;
            Timer.SetState(Timer.TimerState.CHOOSING);

            CompletionMeter.WordSolved();

            SaveLoadManager.SaveLevel(LevelData);
            Controller.SetState(TutorialController.TutorialState.PROGRESS_BAR);
        }

        /// <summary>
        /// A failed word ends the round: the finish HUD shows immediately, the level is marked
        /// finished and the lost sound plays. The word's state is saved as it stands.
        /// </summary>
        public void WordCloudUnsolved(Word word)
        {
            cloudInstances.RemoveAll(c => c.Word == word);
            ShouldSpeedUpIfInvisible = cloudInstances.Count < SPEED_UP_IF_UNDER;

            Timer.Seconds = LevelSet.SecondsToSelect;
            Timer.SetState(Timer.TimerState.CHOOSING);

            SaveLoadManager.SaveLevel(LevelData);

            GameFinishedHud.SetActive(true);
            IsLevelFinished = true;

            Timer.gameObject.SetActive(false);
            App.Instance.Sound.Play(SoundManager.SoundType.GAME_LOST);
        }

        /// <summary>
        /// Moves the tutorial to its SWAP_TILES step.
        /// </summary>
        public void NewWordCloudInSpeller()
        {
            Controller.SetState(TutorialController.TutorialState.SWAP_TILES);
        }
    }
}
