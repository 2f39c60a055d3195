// The engine's part for the tests: builds the objects each scene holds, wires their fields as
// the scenes do, starts App on a fresh data folder, and drives frames, touches and clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Game;
using Assets.Scripts.LevelSelection;
using Assets.Scripts.Settings;
using Assets.Scripts.Store;
using Assets.Scripts.ThemeSelection;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Helpers that every test class imports through "using static". All the state they touch is
    /// static (App.Instance, SaveLoadManager, PlayerManager, the analytics events), so each test
    /// calls Reset, directly or through Start, before anything else. The assembly attribute above
    /// makes tests run one at a time for the same reason.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The name of the active scene. Tests compare it with the builder names registered in
        /// Reset.
        /// </summary>
        public static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// A fresh engine, data folder and scripts' state; builders for every scene.
        /// </summary>
        public static void Reset(string resources = null)
        {
            // Every static the scripts keep is cleared here, so players, sets and events from one
            // test cannot leak into the next. The builders are keyed by the names that
            // App.LoadScene is given.
            Engine.Reset();
            App.Instance = null;
            SaveLoadManager.LevelSets = new List<LevelSet>();
            SaveLoadManager.TutorialLevelSet = null;
            PlayerManager.PlayerInstance = null;
            UnityAnalytics.Events.Clear();
            AudioListener.volume = 1;
            // When no folder is given, level data comes from the Resources folder beside the test
            // binaries. StartTests passes a changed copy instead.
            Resources.Folder = resources ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            // Each reset gets a new GUID folder under the temp folder, so no save written by an
            // earlier test is read. Relaunch puts the previous path back after calling this.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
            SceneManager.Builders["ThemeSelection"] = ThemeSelection;
            SceneManager.Builders["LevelSelection"] = LevelSelection;
            SceneManager.Builders["Settings"] = Settings;
            SceneManager.Builders["Store"] = Store;
            // Wrapped in a lambda because GameScene returns its PlayArea, while the other builders
            // return nothing.
            SceneManager.Builders["GameScene"] = () => GameScene();
            SceneManager.Builders["Tutorial"] = Tutorial;
        }

        /// <summary>
        /// App.Awake on the boot object, then one frame, which opens App's first scene.
        /// </summary>
        public static SoundManager Boot()
        {
            // Captured by the closure, so the SoundManager made inside Engine.Build can be
            // returned.
            SoundManager sound = null;
            Engine.Build(() =>
            {
                var boot = new GameObject("App");
                sound = boot.AddComponent<SoundManager>();
                boot.AddComponent<App>();
                // Reflection finds every public AudioSource field of SoundManager and gives each
                // one its own child object, named after the field. A new field of that type is
                // filled without changing this code.
                foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                {
                    field.SetValue(sound, Make<AudioSource>(field.Name, boot.transform));
                }
            });
            // The frame after Build is where App opens its first scene. On a fresh data folder
            // that is Tutorial, and on saved data it is ThemeSelection, as StartTests checks.
            Engine.Frame();
            return sound;
        }

        /// <summary>
        /// Starts App again on the same saved data.
        /// </summary>
        public static void Relaunch(string resources = null)
        {
            // Reset makes a new data folder, so the old path is kept and restored afterwards. Boot
            // then reads the saves left by the previous run.
            var data = Application.persistentDataPath;
            Reset(resources);
            Application.persistentDataPath = data;
            Boot();
        }

        /// <summary>
        /// A first play, then the tutorial is left for theme selection, as a returning player starts.
        /// </summary>
        public static void Start(string resources = null)
        {
            // On a fresh folder Boot opens Tutorial, and Open then moves straight to theme
            // selection without playing it.
            Reset(resources);
            Boot();
            Open("ThemeSelection");
        }

        /// <summary>
        /// Opens a level of the loaded sets the way level selection does.
        /// </summary>
        public static Level Play(int set, int level)
        {
            // First throws if no loaded set or level has that number. Both fields are set before
            // Open, because Open builds the scene and runs its frames at once.
            App.Instance.CurrentLevelSet = SaveLoadManager.LevelSets.First(s => s.Number == set);
            App.Instance.CurrentLevel = App.Instance.CurrentLevelSet.Levels.First(l => l.Number == level);
            Open("GameScene");
            return Find<Level>();
        }

        /// <summary>
        /// Opens a scene through App and runs its first frame.
        /// </summary>
        public static void Open(string scene)
        {
            // Frames(3f / 60) runs three frames, not one; see Frames below.
            App.Instance.LoadScene(scene);
            Frames(3f / 60);
        }

        /// <summary>
        /// Returns null when no such component exists. When there are several, it returns whichever
        /// the engine lists first.
        /// </summary>
        public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

        public static void Frames(float seconds)
        {
            // Frames are counted at 60 per second. For 3f / 60, t takes the values 0, 1/60 and
            // 2/60, so three frames run. The 1e-4 margin keeps float drift, which can leave t just
            // under the limit, from adding one more frame. A time of zero or less runs no frames.
            for (float t = 0; t < seconds - 1e-4f; t += 1f / 60) { Engine.Frame(); }
        }

        public static void Click(Button button)
        {
            // The button is selected in the current EventSystem before its listeners run, so code
            // that reads the selection sees it. That EventSystem comes from Ui(), so the open
            // scene must have been built by one of these builders.
            EventSystem.current.SetSelectedGameObject(button.gameObject);
            button.onClick.Invoke();
            Engine.Frame();
        }

        public static void Touch(TouchPhase phase, Vector2 world)
        {
            // The world point becomes a viewport point (0 to 1 on each axis), which is then scaled
            // to screen pixels. With the camera from Ui() at the origin, world (0, 0) becomes
            // viewport (0.5, 0.5), the centre of the screen. Camera.main only finds the camera
            // because Ui() tags it MainCamera.
            var v = Camera.main.WorldToViewportPoint(world);
            Input.QueueTouch(phase, new Vector2(v.x * Screen.width, v.y * Screen.height));
            Engine.Frame();
        }

        public static void Drag(Vector2 from, Vector2 to)
        {
            // Each phase is queued and followed by its own frame. Moved and Ended both land on the
            // target point.
            Touch(TouchPhase.Began, from);
            Touch(TouchPhase.Moved, to);
            Touch(TouchPhase.Ended, to);
        }

        /// <summary>
        /// Drags a cloud (the first, or the one of the given word) onto the word entry.
        /// </summary>
        public static WordCloud DragCloudToEntry(string word = null)
        {
            // Spread runs first so that a touch on the cloud's body hits that cloud alone. If a
            // word is given and no cloud holds it, First throws.
            var cloud = Spread().First(c => word == null || c.Word.Correct == word);
            Drag(cloud.Body.position, Find<WordEntry>().transform.position);
            return cloud;
        }

        /// <summary>
        /// Sets the clouds apart in a row, so that a touch finds one cloud only.
        /// </summary>
        public static WordCloud[] Spread()
        {
            var clouds = UnityEngine.Object.FindObjectsOfType<WordCloud>();
            // Each cloud goes to x = -3 + 2i at y = 1, so clouds 0, 1 and 2 land at x = -3, -1 and
            // 1, two units apart. Only the first four fall within the spawn bounds' x range of -4
            // to 4.
            for (int i = 0; i < clouds.Length; i++) { clouds[i].Body.position = new Vector2(-3 + 2 * i, 1); }
            return clouds;
        }

        /// <summary>
        /// Swaps the speller's tiles by dragging, until its word is spelled right.
        /// </summary>
        public static void Spell()
        {
            var speller = Find<WordSpeller>();
            var word = speller.CurrentWord;
            // Works left to right, like a selection sort. For each position i whose letter is
            // wrong, the first later tile holding the right letter is dragged onto tile i. For
            // Correct "abc" and Current "cab": at i = 0, 'a' is found at 1, and the swap gives
            // "acb"; at i = 1, 'b' is found at 2, giving "abc". The loop stops early once the
            // speller is empty.
            for (int i = 0; i < word.Correct.Length && !speller.IsEmpty; i++)
            {
                if (word.Current[i] == word.Correct[i]) { continue; }
                // First throws if no later position has the letter, so Current must hold the same
                // letters as Correct. word.Current is read again on each pass, so it must already
                // reflect the previous drag.
                int j = Enumerable.Range(i + 1, word.Correct.Length - i - 1).First(k => word.Current[k] == word.Correct[i]);
                // The tiles are looked up by Index on every pass, not once, so their positions
                // follow the previous swap.
                var tiles = speller.GetComponentsInChildren<Tile>();
                Drag(tiles.First(t => t.Index == j).transform.position, tiles.First(t => t.Index == i).transform.position);
            }
        }

        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            // With no parent, the object stays at the scene root.
            var go = new GameObject(name);
            go.transform.parent = parent;
            return go.AddComponent<T>();
        }

        static Button ButtonWithText(string name, Transform parent = null)
        {
            // The Text child named Label gives this button a text component under it, which the
            // plain Make<Button> buttons lack.
            var button = Make<Button>(name, parent);
            Make<Text>("Label", button.transform);
            return button;
        }

        static GameObject Ui()
        {
            // Every builder calls this first. Click selects through this EventSystem, and Touch
            // projects through this camera.
            Make<EventSystem>("EventSystem");
            var camera = Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            // An orthographic size of 8 shows 16 world units from bottom to top (y -8 to 8),
            // enough for the speller near y -6 and the spawn bounds up to y 6. At z -10 the camera
            // sits in front of objects at z 0.
            camera.orthographicSize = 8;
            camera.transform.position = new Vector3(0, 0, -10);
            return camera.gameObject;
        }

        static void ThemeSelection()
        {
            Ui();
            // Each field the controller and HUD read is filled with a bare object of the right
            // type. The Progress component goes on the prefab itself, with its fill and its text
            // as children.
            var controller = Make<ThemeSelectionController>("Themes");
            controller.ThemeContainer = new GameObject("Container");
            controller.EmptyPrefab = Engine.Prefab("Empty");
            controller.ProgressPrefab = Engine.Prefab("Progress");
            var progress = controller.ProgressPrefab.AddComponent<Progress>();
            progress.RadialFill = Make<Image>("Fill", controller.ProgressPrefab.transform);
            progress.PercentageText = Make<Text>("Percent", controller.ProgressPrefab.transform);
            controller.UnlockedThemePrefab = ThemePrefab("Unlocked");
            controller.LockedThemePrefab = ThemePrefab("Locked");
            var hud = Make<ThemeSelectionHud>("Hud");
            hud.SettingsButton = Make<Button>("Settings");
            hud.StoreButton = Make<Button>("Store");
        }

        static GameObject ThemePrefab(string name)
        {
            // Unlocked and locked themes share one layout: a Button, plus a ThemeItem whose texts
            // and image are children of the prefab.
            var prefab = Engine.Prefab(name);
            prefab.AddComponent<Button>();
            var item = prefab.AddComponent<ThemeItem>();
            item.DifficultyText = Make<Text>("Difficulty", prefab.transform);
            item.ThemeText = Make<Text>("Theme", prefab.transform);
            item.CompletedText = Make<Text>("Completed", prefab.transform);
            item.ThemeImage = Make<Image>("Image", prefab.transform);
            return prefab;
        }

        static void LevelSelection()
        {
            Ui();
            var controller = Make<LevelSelectionController>("Levels");
            controller.Container = new GameObject("Container");
            // One header prefab and three item prefabs, one for each level state (locked,
            // unlocked, completed). LevelItemPrefab gives all three the same layout.
            controller.LevelHeaderPrefab = Engine.Prefab("Header");
            var header = controller.LevelHeaderPrefab.AddComponent<LevelSelectionHeader>();
            header.ThemeText = Make<Text>("Theme", header.transform);
            header.ThemeImage = Make<Image>("Image", header.transform);
            controller.LevelItemLockedPrefab = LevelItemPrefab("Locked");
            controller.LevelItemUnlockedPrefab = LevelItemPrefab("Unlocked");
            controller.LevelItemCompletedPrefab = LevelItemPrefab("Completed");
            var hud = Make<LevelSelectionHud>("Hud");
            hud.BackButton = Make<Button>("Back");
            hud.SettingsButton = Make<Button>("Settings");
            hud.StoreButton = Make<Button>("Store");
        }

        static GameObject LevelItemPrefab(string name)
        {
            var prefab = Engine.Prefab(name);
            prefab.AddComponent<Button>();
            var item = prefab.AddComponent<LevelSelectionItem>();
            item.NumberText = Make<Text>("Number", prefab.transform);
            item.StateImage = Make<Image>("State", prefab.transform);
            return prefab;
        }

        static void Settings()
        {
            Ui();
            var controller = Make<SettingsController>("Settings");
            controller.SoundButton = Make<Button>("Sound");
            controller.TutorialButton = Make<Button>("Tutorial");
            // SoundText sits at the scene root, not under the controller; only the field reference
            // links the two.
            controller.SoundText = Make<Text>("SoundText");
            Make<SettingsHud>("Hud").BackButton = Make<Button>("Back");
        }

        static void Store()
        {
            Ui();
            var controller = Make<StoreController>("Store");
            // The PurchaseManager sits on the controller's own object, and each holds a reference
            // to the other.
            controller.Manager = controller.gameObject.AddComponent<PurchaseManager>();
            controller.Manager.Controller = controller;
            controller.HintPack1Button = Make<Button>("Pack1");
            controller.HintPack2Button = Make<Button>("Pack2");
            controller.HintPack3Button = Make<Button>("Pack3");
            controller.HintPack4Button = Make<Button>("Pack4");
            controller.HintPack1PriceText = Make<Text>("Price1");
            controller.HintPack2PriceText = Make<Text>("Price2");
            controller.HintPack3PriceText = Make<Text>("Price3");
            controller.HintPack4PriceText = Make<Text>("Price4");
            var hud = Make<StoreHud>("Hud");
            hud.BackButton = Make<Button>("Back");
            hud.SettingsButton = Make<Button>("Settings");
        }

        /// <summary>
        /// What GameScene and Tutorial share: camera, timer, cloud prefab, spawn bounds, word entry
        /// with its speller, and the completion meter.
        /// </summary>
        public class PlayArea
        {
            /// <summary>
            /// BuildPlayArea returns these so that GameScene and Tutorial can attach their own
            /// level component and hand these parts to it. GameScene also returns the area to its
            /// caller.
            /// </summary>
            public GameObject Level, CloudPrefab;
            public WordCloudSpawnBounds Bounds;
            public WordEntry Entry;
            public CompletionMeter Meter;
        }

        static PlayArea BuildPlayArea()
        {
            Ui();
            var area = new PlayArea { Level = new GameObject("Level") { tag = "Level" } };
            var timer = Make<TextMeshPro>("Timer").gameObject;
            timer.tag = "Timer";
            var t = timer.AddComponent<Timer>();
            t.NormalColour = new Color(1, 1, 1);
            t.RunningOutColour = new Color(1, 0, 0);

            var bounds = new GameObject("SpawnBounds");
            // The spawn bounds are 8 by 6 world units centred at (0, 3), so they span x -4 to 4
            // and y 0 to 6, above the word entry.
            bounds.AddComponent<RectTransform>().sizeDelta = new Vector2(8, 6);
            bounds.transform.position = new Vector3(0, 3);
            area.Bounds = bounds.AddComponent<WordCloudSpawnBounds>();

            area.CloudPrefab = Engine.Prefab("WordCloud");
            var cloud = area.CloudPrefab.AddComponent<WordCloud>();
            cloud.MinSpeed = 0.5f;
            cloud.MaxSpeed = 1f;
            cloud.CentreTilePrefab = TilePrefab("Centre", true);
            cloud.OuterTilePrefab = TilePrefab("Outer", false);

            // The entry's 8 by 2 box, centred at (0, -3), covers y -4 to -2. DragCloudToEntry
            // drops clouds on its centre.
            area.Entry = Make<BoxCollider2D>("WordEntry").gameObject.AddComponent<WordEntry>();
            area.Entry.transform.position = new Vector3(0, -3);
            area.Entry.GetComponent<BoxCollider2D>().size = new Vector2(8, 2);
            area.Entry.SpawnBounds = area.Bounds;
            // The speller's 8 by 1.5 box, centred at (0, -6), covers y -6.75 to -5.25. That is
            // below the entry and still inside the camera's view.
            var speller = Make<BoxCollider2D>("Speller").gameObject.AddComponent<WordSpeller>();
            speller.transform.position = new Vector3(0, -6);
            speller.GetComponent<BoxCollider2D>().size = new Vector2(8, 1.5f);
            area.Entry.Speller = speller;
            speller.TileHolderPrefab = Engine.Prefab("Holder");
            // The holder prefab carries one non-centre tile as its child.
            TilePrefab("Tile", false).transform.parent = speller.TileHolderPrefab.transform;
            speller.WordSolvedPrefab = Engine.Prefab("WordSolved");
            // A gravity scale of 0 keeps the solved-word object from falling under physics
            // gravity.
            speller.WordSolvedPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
            speller.WordSolvedPrefab.AddComponent<ParticleSystem>();
            speller.WordSolvedPrefab.AddComponent<ParticlesToProgressBar>().MillisToDestination = 500;

            area.Meter = Make<CompletionMeter>("Meter");
            area.Meter.CountToWinText = Make<Text>("Count", area.Meter.transform);
            // The chained assignment gives the meter and the speller one and the same ProgressBar.
            area.Meter.Success = speller.SuccessBar = Bar();
            return area;
        }

        public static ProgressBar Bar()
        {
            var go = new GameObject("Bar");
            // The bar's own rect starts 0 wide and 0.5 high, while Outer is 6 by 0.5.
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(0, 0.5f);
            var bar = go.AddComponent<ProgressBar>();
            bar.Outer = Make<RectTransform>("Outer", go.transform);
            bar.Outer.sizeDelta = new Vector2(6, 0.5f);
            bar.BurstParticles = Make<ParticleSystem>("Burst", go.transform);
            bar.GrowingParticles = Make<ParticleSystem>("Growing", go.transform);
            bar.BurstAudio = Make<AudioSource>("BurstAudio", go.transform);
            bar.AnimationMillis = 500;
            return bar;
        }

        /// <summary>
        /// A letter tile; a cloud's centre tile also carries the cloud's body.
        /// </summary>
        public static GameObject TilePrefab(string name, bool centre)
        {
            var prefab = Engine.Prefab(name);
            var tile = prefab.AddComponent<Tile>();
            tile.Text = prefab.AddComponent<TextMeshPro>();
            tile.Inner = Make<SpriteRenderer>("Inner", prefab.transform);
            tile.Outer = Make<SpriteRenderer>("Outer", prefab.transform);
            tile.LockedTextColour = new Color(0, 0, 1);
            // Only the centre tile gets a CircleCollider2D and a Rigidbody2D, with gravity scale 0
            // so it does not fall. Outer tiles get a box collider and nothing more.
            if (centre)
            {
                prefab.AddComponent<CircleCollider2D>();
                prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
            }
            else
            {
                prefab.AddComponent<BoxCollider2D>();
            }
            return prefab;
        }

        static GameFinishedHud FinishedHud(Level level)
        {
            var hud = Make<GameFinishedHud>("GameFinishedHud");
            // Built inactive, so it stays hidden until something activates it.
            hud.gameObject.SetActive(false);
            hud.Level = level;
            hud.Heading = Make<Text>("Heading", hud.transform);
            hud.YouCompleted = Make<Text>("YouCompleted", hud.transform);
            hud.Image = Make<Image>("Image", hud.transform);
            hud.SlideInAnimator = hud.gameObject.AddComponent<Animator>();
            hud.SuccessButtons = new GameObject("Success");
            hud.FailureButtons = new GameObject("Failure");
            hud.LastLevelButtons = new GameObject("LastLevel");
            hud.GoBackButtons = new List<Button>();
            // Each of the three groups is parented to the HUD and gets one Back button. The
            // buttons go into GoBackButtons in the order success, failure, last level. Next,
            // Replay and the labelled other-game button then go into one group each.
            foreach (var group in new[] { hud.SuccessButtons, hud.FailureButtons, hud.LastLevelButtons })
            {
                group.transform.parent = hud.transform;
                hud.GoBackButtons.Add(Make<Button>("Back", group.transform));
            }
            hud.GoNextLevelButton = Make<Button>("Next", hud.SuccessButtons.transform);
            hud.ReplayLevelButton = Make<Button>("Replay", hud.FailureButtons.transform);
            hud.PlayOtherGameButtons = new List<Button> { ButtonWithText("OtherGame", hud.LastLevelButtons.transform) };
            return hud;
        }

        public static PlayArea GameScene()
        {
            var area = BuildPlayArea();
            // The level gets every part of the play area. FinishedHud needs the level in return,
            // so it is built only after the level exists.
            var level = area.Level.AddComponent<Level>();
            level.WordCloudPrefab = area.CloudPrefab;
            level.SpawnBounds = area.Bounds;
            level.WordEntry = area.Entry;
            level.CompletionMeter = area.Meter;
            level.GameFinishedHud = FinishedHud(level);
            // The win particles, like the new-theme intro below, start inactive.
            level.WinParticles = new GameObject("WinParticles");
            level.WinParticles.SetActive(false);

            var intro = Make<NewThemeController>("NewTheme");
            intro.gameObject.SetActive(false);
            intro.Level = level;
            intro.Anim = intro.gameObject.AddComponent<Animator>();
            intro.Image = Make<Image>("Image", intro.transform);
            intro.ThemeName = Make<Text>("Theme", intro.transform);
            intro.PlayButton = Make<Button>("Play", intro.transform);
            level.NewThemeHud = intro.gameObject;

            var hud = Make<GameHud>("Hud");
            hud.Level = level;
            hud.BackButton = Make<Button>("Back", hud.transform);
            hud.SettingsButton = Make<Button>("Settings", hud.transform);
            hud.StoreButton = Make<Button>("Store", hud.transform);
            hud.UseHintButton = Make<Button>("Hint", hud.transform);
            hud.LevelTheme = Make<Text>("Theme", hud.transform);
            hud.LevelNumber = Make<Text>("Number", hud.transform);
            // HintCountHud shares the HUD's object, and its count text is a child of that object.
            hud.gameObject.AddComponent<HintCountHud>().CountText = Make<Text>("Hints", hud.transform);
            level.Hud = hud.gameObject;
            return area;
        }

        static void Tutorial()
        {
            var area = BuildPlayArea();
            // The same play area as GameScene, but with a TutorialLevel and a TutorialFinishedHud,
            // and with no game HUD, theme intro or win particles.
            var level = area.Level.AddComponent<TutorialLevel>();
            level.WordCloudPrefab = area.CloudPrefab;
            level.SpawnBounds = area.Bounds;
            level.WordEntry = area.Entry;
            level.CompletionMeter = area.Meter;
            var finished = Make<TutorialFinishedHud>("TutorialFinished");
            finished.gameObject.SetActive(false);
            finished.Image = Make<Image>("Image", finished.transform);
            finished.BackButton = Make<Button>("Back", finished.transform);
            finished.SlideInAnimator = finished.gameObject.AddComponent<Animator>();
            level.GameFinishedHud = finished.gameObject;
            level.Controller = Make<TutorialController>("Controller");
            // One section for each TutorialState value after the first, in Enum.GetValues order
            // (ascending underlying value). Each section's Items object is named after its state.
            // TutorialTests expects three sections here.
            level.Controller.Sections = Enum.GetValues<TutorialController.TutorialState>().Skip(1)
                .Select(s => new TutorialController.TutorialSection { State = s, Items = new GameObject(s.ToString()) }).ToList();
            Make<TutorialHud>("Hud").BackButton = Make<Button>("Back");
        }
    }
}
