using Assets.Scripts.Analytics;
using Assets.Scripts.Game;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    /// <summary>
    /// Bootstraps the game once: loads saved level sets and player data, merges in level sets
    /// shipped with the build, then opens the first scene.
    /// </summary>
    public class App : MonoBehaviour
    {
        public const string USER_ID_KEY = "userID";


        public static App Instance;

        [HideInInspector]
        public LevelData CurrentLevel;
        [HideInInspector]
        public LevelSet CurrentLevelSet;
        [HideInInspector]
        public SoundManager Sound;

        private Stack<string> sceneStack = new Stack<string>();

        void Awake()
        {
            // Only the first instance becomes Instance; a later copy still runs the rest of Awake
            // and survives loads.
            if (Instance == null) { Instance = this; }

            // 60 is better explicitly, because Android is known for ignoring not explicitly-set rate and drops it to system's Hz
            Application.targetFrameRate = 60;


            // The scene stack and current level live here, so this object must outlive scene
            // loads.
            DontDestroyOnLoad(gameObject);


            Sound = GetComponent<SoundManager>();

            // load in level sets
            SaveLoadManager.LoadLevelSets();

            // PlayerInstance stays null when nothing was saved, which is what marks a first play
            // below.
            PlayerManager.Load();

            // if this is the first time the user has played, do some things
            bool isFirstPlay = PlayerManager.PlayerInstance == null;

            // Level sets must be merged before the first scene opens, because scenes read
            // SaveLoadManager.LevelSets.
            LoadLevelSets(isFirstPlay);

            LoadPlayer(isFirstPlay);

            if (isFirstPlay)
            {
                // first play is treated the same as the tutorial level set
                Instance.CurrentLevelSet = SaveLoadManager.TutorialLevelSet;
                // Assumes the tutorial set has at least one level; First throws on an empty list.
                Instance.CurrentLevel = SaveLoadManager.TutorialLevelSet.Levels.First();

                LoadScene("Tutorial");
            }
            else
            {
                // load theme selection
                LoadScene("ThemeSelection");
            }

            // Runs after LoadScene, which only queues the scene load, so analytics is ready before
            // the new scene's Awake.
            AnalyticsManager.Init();
        }

        private void LoadLevelSets(bool isFirstPlay)
        {
            // Every LevelSetScriptableObject under a Resources/LevelSets folder is picked up,
            // sorted by Number.
            var scriptableObjects = Resources.LoadAll("LevelSets", typeof(LevelSetScriptableObject)).Cast<LevelSetScriptableObject>().ToArray();

            var levelSets = scriptableObjects.Select(x => x.Data).OrderBy(x => x.Number);

            if (isFirstPlay)
            {
                // first play means we want to start from scratch
                foreach (var ls in levelSets)
                {
                    // On first play each set keeps the unlock flag authored in its asset.
                    AddNewLevelSet(ls, ls.IsUnlocked);
                }

                // save a version of the tutorial
                LoadTutorial();
            }
            else
            {
                // this is a returning player so we must determine which level sets are new
                foreach (var ls in levelSets)
                {
                    // check to see if a levelset exists that matches one in builds, if not then this is a new levelset and should be added
                    var existing = SaveLoadManager.LevelSets.FirstOrDefault(l => l.Number == ls.Number);

                    // A set number absent from saves is new; it unlocks only if the saved set
                    // numbered one below is unlocked.
                    if (existing == null)
                    {
                        // if null it is new meaning we need to load it in
                        var previous = SaveLoadManager.LevelSets.FirstOrDefault(l => l.Number == ls.Number - 1);

                        // When set 1 is new, there is no set 0, so it stays locked unless unlocked
                        // by other means.
                        AddNewLevelSet(ls, previous != null && previous.IsUnlocked);
                    }
                    else if (!ls.Equals(existing))
                    {
                        // if this is an update fill gather the missing save data using the same numbering system
                        ls.IsUnlocked = existing.IsUnlocked;

                        // Progress is copied by list position, not by level Number; levels beyond
                        // the shorter list keep the reset state.
                        for (int i = 0; i < ls.Levels.Count && i < existing.Levels.Count; i++)
                        {
                            var thisLevel = ls.Levels[i];
                            var saveLevel = existing.Levels[i];

                            thisLevel.IsUnlocked = saveLevel.IsUnlocked;
                            thisLevel.HasBeenWon = saveLevel.HasBeenWon;
                        }

                        // Reset clears word progress and Seconds but keeps IsUnlocked and
                        // HasBeenWon, so the copied flags survive.
                        ls.Reset();

                        SaveLoadManager.SaveLevelSet(ls);
                    }

                    // otherwise equal and not a new one so ignore
                }

                // Reload from storage so the in-memory list reflects the sets just saved.
                SaveLoadManager.LoadLevelSets();
            }
        }

        // just grab the tutorial and load it
        // this avoids a bunch of complexity from continuingly saving for no reason (this is handled in the levelset comparison function)
        private void LoadTutorial()
        {
            // Throws if the asset is missing or of another type, since the cast yields null.
            var scriptableObject = Resources.Load("Tutorial/tutorial") as LevelSetScriptableObject;
            var tutorial = scriptableObject.Data;

            tutorial.Reset();
            tutorial.IsUnlocked = true;

            tutorial.Levels[0].IsUnlocked = true;

            SaveLoadManager.TutorialLevelSet = tutorial;
            SaveLoadManager.SaveTutorialLevelSet(tutorial);
        }

        private void LoadPlayer(bool isFirstPlay)
        {
            if (isFirstPlay)
            {
                // New players start with 5 hints and sound on.
                PlayerManager.PlayerInstance = new PlayerManager.PlayerData
                {
                    Hints = 5,
                    IsSoundOn = true
                };
            }

            // Play count rises on every launch, including the first.
            PlayerManager.PlayerInstance.IncrementPlayCount();
            PlayerManager.Save();

            // set audio listeners
            AudioListener.volume = PlayerManager.PlayerInstance.IsSoundOn ? 1f : 0f;
        }

        private void AddNewLevelSet(LevelSet levelSet, bool shouldBeUnlocked)
        {
            // Reset runs before unlocking, which leaves IsUnlocked untouched.
            levelSet.Reset();
            levelSet.IsUnlocked = shouldBeUnlocked;

            if (shouldBeUnlocked)
            {
                // Assumes an unlocked set has at least one level.
                levelSet.Levels[0].IsUnlocked = true;
            }

            SaveLoadManager.LevelSets.Add(levelSet);

            SaveLoadManager.SaveLevelSet(levelSet);
        }

        // load the scene then push it onto the stack
        public void LoadScene(string sceneName)
        {
            // first push it onto the stack
            sceneStack.Push(sceneName);

            // then actually load up the scene
            SceneManager.LoadScene(sceneName);
        }

        // load the previously visited scene
        public void LoadPreviousScene()
        {
            // clear the stack if there is more than a single level
            if (sceneStack.Count == 1)
            {
                // not possible to return to start screen
                return;
            }

            // pop off the top and go to the previous
            sceneStack.Pop();

            // Peek, not Pop, keeps the scene we return to on the stack so the next back step
            // works.
            SceneManager.LoadScene(sceneStack.Peek());
        }
    }
}
