/*
 * Plays levels end to end through the shared Scenes helpers: clouds are dragged into the speller
 * and spelled, the countdown runs out, hints are spent, HUD buttons are clicked and the end screen
 * and new-theme intro are used. Progress is checked both live and after reloading from
 * SaveLoadManager or PlayerManager, so each test also shows what was saved. Win gives a quick way
 * to a finished level, and the end-screen test relies on it.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Game;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;
using static Tests.Scenes;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

namespace Tests
{
    // Jobs 6 to 11: playing a level, timer, hints, in-game HUD, end of level, new theme intro
    public class GameTests
    {
        /// <summary>
        /// Looked up on each use, so it refers to the speller of whichever scene is loaded at that
        /// moment.
        /// </summary>
        static WordSpeller Speller => Find<WordSpeller>();

        /// <summary>
        /// Plays a level with all words but the last already solved, then spells the last.
        /// </summary>
        internal static Level Win(int set, int level)
        {
            // The saved level data is marked before Play, so the level opens with only its last
            // word left as a cloud.
            var data = SaveLoadManager.LevelSets.First(s => s.Number == set).Levels.First(l => l.Number == level);
            data.Words.Take(data.Words.Count - 1).ToList().ForEach(w => w.State = Word.WordState.SOLVED);
            var scene = Play(set, level);
            DragCloudToEntry();
            Spell();
            // 3.1 s after the last word is spelled is past the point where the end screen appears,
            // which the first test places between 2.9 and 3.1 s.
            Frames(3.1f);
            return scene;
        }

        [Fact]
        public void CloudsDriftAndAreSpelledUntilTheLevelIsWon()
        {
            Start();
            var level = Play(1, 1);
            var clouds = Spread();
            // Level 1-1 starts with three clouds, which drift right over time.
            Assert.Equal(3, clouds.Length);
            var x = clouds[0].Body.position.x;
            Frames(0.5f);
            Assert.True(clouds[0].Body.position.x > x);
            // A cloud moved out to x 9 reappears after one frame at the left, between x -4 and
            // -3.9.
            clouds[0].Body.position = new Vector2(9, 2);
            Engine.Frame();
            Assert.InRange(clouds[0].Body.position.x, -4f, -3.9f);

            // Dropping the "horse" cloud on the entry removes the cloud and puts its word in the
            // speller as BEING_GUESSED.
            var cloud = DragCloudToEntry("horse");
            Assert.True(cloud == null);
            Assert.Equal("horse", Speller.CurrentWord.Correct);
            Assert.Equal(Word.WordState.BEING_GUESSED, Speller.CurrentWord.State);
            Speller.WordSolvedPrefab = null;
            Spell();
            Engine.Frame();
            Assert.True(Speller.IsEmpty);
            // "horse" is word 2 of level 1-1; once it is solved the meter reads 2 LEFT and the
            // solved state is found again after reloading the saved sets.
            Assert.Equal(Word.WordState.SOLVED, level.LevelData.Words[2].State);
            Assert.Equal("2 LEFT", level.CompletionMeter.CountToWinText.text);
            SaveLoadManager.LoadLevelSets();
            Assert.Equal(Word.WordState.SOLVED, SaveLoadManager.LevelSets[0].Levels[0].Words[2].State);

            Open("LevelSelection");
            level = Play(1, 1);
            // On a second visit the solved word is not offered again, so only two clouds are left.
            Assert.Equal(2, Object.FindObjectsOfType<WordCloud>().Length);
            DragCloudToEntry();
            Spell();
            DragCloudToEntry();
            Spell();
            Frames(2.9f);
            // The level counts as won by 2.9 s, but the end screen shows only by 3.1 s; the next
            // level is then unlocked in the saved data.
            Assert.True(level.LevelData.HasBeenWon);
            Assert.False(level.GameFinishedHud.gameObject.activeSelf);
            Frames(0.2f);
            Assert.True(level.GameFinishedHud.gameObject.activeSelf);
            SaveLoadManager.LoadLevelSets();
            Assert.True(SaveLoadManager.LevelSets[0].Levels[1].IsUnlocked);
        }

        [Fact]
        public void AWordLeftInTheSpellerIsBackOnReturn()
        {
            Start();
            Play(1, 2);
            var word = DragCloudToEntry().Word.Correct;
            // Going back from level 1-2 leads to ThemeSelection here, while the HUD test lands on
            // Store because Store was the scene it came from.
            Click(Find<GameHud>().BackButton);
            Engine.Frame();
            Assert.Equal("ThemeSelection", Scene);
            Play(1, 2);
            Assert.Equal(word, Speller.CurrentWord.Correct);
            // Level 1-2 has four words (a replay in the end-screen test finds four clouds), so
            // three clouds plus the restored word in the speller account for all of them.
            Assert.Equal(3, Object.FindObjectsOfType<WordCloud>().Length);
        }

        [Fact]
        public void ADropOutsideTheEntryKeepsOrResetsTheCloud()
        {
            Start();
            Play(1, 1);
            var clouds = Spread();
            // With the second cloud at (0, 3), dropping the first one at (1, 3) misses the entry
            // and leaves the two about 3 apart (between 2.9 and 3.3).
            clouds[1].Body.position = new Vector2(0, 3);
            Drag(clouds[0].Body.position, new Vector2(1, 3));
            Assert.InRange((clouds[0].Body.position - clouds[1].Body.position).magnitude, 2.9f, 3.3f);
            Assert.True(Speller.IsEmpty);

            // A drop at (0, 7.5) sends the cloud back to x between -4 and -3.9, and its centre
            // collider stays solid rather than a trigger.
            Drag(clouds[0].Body.position, new Vector2(0, 7.5f));
            Assert.InRange(clouds[0].Body.position.x, -4f, -3.9f);
            Assert.False(clouds[0].CentreInstance.GetComponent<CircleCollider2D>().isTrigger);
        }

        [Fact]
        public void TimerChoosesAWordThenLosesItAndTheLevel()
        {
            Start();
            var sound = App.Instance.Sound;
            var level = Play(1, 1);
            var text = level.Timer.GetComponent<TMPro.TextMeshPro>();
            // The countdown reads 14 after 1.5 s. Its colour turns and the clock tick starts
            // between 12.5 and 13.6 s.
            Frames(1.5f);
            Assert.Equal("14", text.text);
            Assert.Equal(level.Timer.NormalColour, text.color);
            Frames(11);
            Assert.False(sound.ClockTick.isPlaying);
            Frames(1.1f);
            Assert.Equal(level.Timer.RunningOutColour, text.color);
            Assert.True(sound.ClockTick.isPlaying);

            // By 15.6 s the timer has put a word in the speller and restarted at about 20 seconds;
            // letting those 20 s run out loses the level.
            Frames(2);
            Assert.False(Speller.IsEmpty);
            Assert.InRange(level.Timer.Seconds, 19, 20);
            var word = Speller.CurrentWord.Correct;
            Frames(20);
            Assert.True(level.IsLevelFinished);
            Assert.True(Speller.IsEmpty);
            Assert.False(level.Hud.activeSelf);
            var hud = level.GameFinishedHud;
            Assert.True(hud.gameObject.activeSelf);
            // A lost level shows only the failure buttons, plays the losing sound and logs
            // level_lost with the word and the level number 1.
            Assert.True(hud.FailureButtons != null && hud.SuccessButtons == null && hud.LastLevelButtons == null);
            Assert.True(sound.GameLost.isPlaying);
            var lost = UnityAnalytics.Events.Last();
            Assert.Equal(("level_lost", word, 1), (lost.name, lost.data["word"], lost.data["level"]));
        }

        [Fact]
        public void AHintPlacesAndLocksTheFirstOpenLetter()
        {
            Start();
            var level = Play(1, 1);
            var hint = Find<GameHud>().UseHintButton;
            // The first click, with the speller empty, leaves 5 hints; the click with a word in
            // the speller leaves 4.
            Click(hint);
            Assert.Equal(5, PlayerManager.PlayerInstance.Hints);

            level.LevelData.Words[2].Current = "esroh";
            DragCloudToEntry("horse");
            Click(hint);
            var word = Speller.CurrentWord;
            // The hint places the correct first letter by swapping: "esroh" has h in the last
            // slot, so h and e trade places, giving "hsroe", and tile 0 is locked.
            Assert.Equal("hsroe", word.Current);
            var tiles = Speller.GetComponentsInChildren<Tile>().OrderBy(t => t.Index).ToArray();
            Assert.True(tiles[0].IsLocked);
            Assert.Equal("4", Find<HintCountHud>().CountText.text);
            Assert.Equal(1, level.LevelData.HintsUsed);
            // The spent hint is counted on the level, and the new total is found again after
            // reloading the player.
            PlayerManager.Load();
            Assert.Equal(4, PlayerManager.PlayerInstance.Hints);

            // a locked tile is neither dragged nor swapped onto
            var current = word.Current;
            Drag(tiles[0].transform.position, tiles[1].transform.position);
            Drag(tiles[1].transform.position, tiles[0].transform.position);
            Assert.Equal(current, word.Current);

            // With no hints left, the hint button opens the Store instead.
            PlayerManager.PlayerInstance.Hints = 0;
            Click(hint);
            Assert.Equal("Store", Scene);
        }

        [Fact]
        public void HudShowsTheLevelAndItsButtonsKeepProgress()
        {
            Start();
            var level = Play(1, 1);
            var hud = Find<GameHud>();
            // Level 1-1 belongs to the ANIMALS set.
            Assert.Equal(("ANIMALS", "LEVEL 1"), (hud.LevelTheme.text, hud.LevelNumber.text));
            Click(hud.SettingsButton);
            Assert.Equal("Settings", Scene);
            Play(1, 1);
            Click(Find<GameHud>().StoreButton);
            Assert.Equal("Store", Scene);

            level = Play(1, 1);
            DragCloudToEntry();
            Spell();
            // Back after solving one word returns to Store, the scene this level was opened from,
            // and the solved word is kept in the saved data.
            Click(Find<GameHud>().BackButton);
            Engine.Frame();
            Assert.Equal("Store", Scene);
            SaveLoadManager.LoadLevelSets();
            Assert.Equal(1, SaveLoadManager.LevelSets[0].Levels[0].SolvedCount);
        }

        [Fact]
        public void EndScreenMovesOnReplaysOrGoesBack()
        {
            Start();
            var hud = Win(1, 1).GameFinishedHud;
            // Winning 1-1 shows only the success buttons, and moving on opens level 2.
            Assert.True(hud.SuccessButtons != null && hud.FailureButtons == null && hud.LastLevelButtons == null);
            Assert.Equal("YOU COMPLETED LEVEL 1", hud.YouCompleted.text);
            Click(hud.GoNextLevelButton);
            Engine.Frame();
            Assert.Equal(2, Find<Level>().LevelData.Number);

            // Level 3 is the last in set 1 (its card reads 1/3), so moving on from it opens set 2,
            // level 1, both in App and in the loaded level.
            hud = Win(1, 3).GameFinishedHud;
            Click(hud.GoNextLevelButton);
            Engine.Frame();
            Assert.Equal((2, 1), (App.Instance.CurrentLevelSet.Number, App.Instance.CurrentLevel.Number));
            Assert.Equal((2, 1), (Find<Level>().LevelSet.Number, Find<Level>().LevelData.Number));

            Open("ThemeSelection");
            hud = Win(2, 2).GameFinishedHud;
            // Set 2 has two levels (its card reads 0/2), so winning 2-2 shows only the last-level
            // buttons.
            Assert.True(hud.LastLevelButtons != null && hud.SuccessButtons == null && hud.FailureButtons == null);
            var other = hud.PlayOtherGameButtons[0];
            Click(other);
            // The expected analytics event depends on the button's label: "PLAY WORDSLIDE" gives
            // went_to_wordslide and any other label gives went_to_griddition.
            var name = other.GetComponentInChildren<UnityEngine.UI.Text>().text == "PLAY WORDSLIDE" ? "went_to_wordslide" : "went_to_griddition";
            Assert.Equal(name, UnityAnalytics.Events.Last().name);

            Click(hud.GoBackButtons[2]);
            // This back button clears the current level's solved count before opening
            // ThemeSelection.
            Assert.Equal(0, App.Instance.CurrentLevel.SolvedCount);
            Assert.Equal("ThemeSelection", Scene);

            hud = Win(1, 2).GameFinishedHud;
            Click(hud.ReplayLevelButton);
            Engine.Frame();
            Assert.Equal("GameScene", Scene);
            // Replaying 1-2 reloads GameScene with all four of its words back as clouds.
            Assert.Equal(4, Object.FindObjectsOfType<WordCloud>().Length);
        }

        [Fact]
        public void ANewThemeWaitsForPlayUnlessItsFirstLevelWasTouched()
        {
            Start();
            SaveLoadManager.LevelSets[1].IsUnlocked = true;
            var level = Play(2, 1);
            var intro = level.NewThemeHud.GetComponent<NewThemeController>();
            Assert.True(intro.gameObject.activeSelf);
            Assert.Equal("FRUIT", intro.ThemeName.text);
            // While the intro is shown, the timer holds at 10; it starts counting down only after
            // Play, which also fires the intro's "out" trigger.
            Frames(1);
            Assert.Equal(10, level.Timer.Seconds);
            Click(intro.PlayButton);
            Frames(1);
            Assert.True(level.Timer.Seconds < 10);
            Assert.Equal("out", intro.Anim.lastTrigger);

            Open("ThemeSelection");
            level = Play(2, 1);
            // Reopening the same level skips the intro, since its first level has now been played.
            Assert.False(level.NewThemeHud.activeSelf);
        }
    }
}
