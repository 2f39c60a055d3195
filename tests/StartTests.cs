/*
 * Checks the first launch and later ones against the level data shipped in Resources, and the
 * rules for saving, merging, unlocking, comparing and resetting level sets. Launch tests start
 * from Scenes.Reset and Boot, so each has its own empty data folder, and use Relaunch to start
 * again on the same saves. ChangedResources and AddSet give a relaunch a modified copy of the
 * level data. The last two tests build a LevelSet in memory with NewSet and touch neither the
 * engine nor the disk.
 */
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Game;
using UnityEngine;
using Xunit;
using static Tests.Scenes;

namespace Tests
{
    // Jobs 1 and 2: the start, and saving progress
    public class StartTests
    {
        [Fact]
        public void FirstPlayOpensTheTutorialAndAReturningPlayerThemeSelection()
        {
            Reset();
            Boot();
            // With no saves, Boot opens the tutorial and unlocks only set 1 and its first level.
            // It also makes a player with 5 hints, sound on and a play count of 1.
            Assert.Equal("Tutorial", Scene);
            Assert.Equal(new[] { true, false }, SaveLoadManager.LevelSets.Select(s => s.IsUnlocked));
            Assert.True(SaveLoadManager.LevelSets[0].Levels[0].IsUnlocked);
            Assert.False(SaveLoadManager.LevelSets[0].Levels[1].IsUnlocked);
            Assert.Same(SaveLoadManager.TutorialLevelSet, App.Instance.CurrentLevelSet);
            Assert.True(App.Instance.CurrentLevel.IsUnlocked);
            var player = PlayerManager.PlayerInstance;
            Assert.Equal((5, true, 1), (player.Hints, player.IsSoundOn, player.PlayCount));

            // Relaunch keeps the saves, so the play count rises to 2 and the start goes to theme
            // selection. LevelSets still holds only the two shipped sets.
            Relaunch();
            Assert.Equal("ThemeSelection", Scene);
            Assert.Equal(2, PlayerManager.PlayerInstance.PlayCount);
            Assert.Equal(2, SaveLoadManager.LevelSets.Count);
            Assert.Equal("TUTORIAL", SaveLoadManager.TutorialLevelSet.Theme);
        }

        /// <summary>
        /// A copy of the shipped level data, changed by the test, for the next launch.
        /// </summary>
        static string ChangedResources(System.Action<string> change)
        {
            // The copy goes into the data folder's parent under a random name, and each JSON file
            // keeps its path relative to Resources.Folder. change receives the LevelSets
            // subfolder, and the root is returned for Relaunch.
            var folder = Path.Combine(Application.persistentDataPath, "..", Path.GetRandomFileName());
            foreach (var file in Directory.GetFiles(Resources.Folder, "*.json", SearchOption.AllDirectories))
            {
                var target = Path.Combine(folder, Path.GetRelativePath(Resources.Folder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            change(Path.Combine(folder, "LevelSets"));
            return folder;
        }

        static void AddSet(string folder, int number)
        {
            // Builds the new set from set 2's file by plain text replacement. For number 3,
            // level_set_3.json gets "Number": 3, and every FRUIT becomes SET3. The match needs
            // exactly one space after the colon.
            var json = File.ReadAllText(Path.Combine(folder, "level_set_2.json"));
            File.WriteAllText(Path.Combine(folder, $"level_set_{number}.json"),
                json.Replace("\"Number\": 2", $"\"Number\": {number}").Replace("FRUIT", "SET" + number));
        }

        [Fact]
        public void ReturningPlayerMergesSetsFromResources()
        {
            Reset();
            Boot();
            // a new set after a locked one stays locked; a changed set keeps its flags
            SaveLoadManager.LevelSets[0].Levels[0].HasBeenWon = true;
            SaveLoadManager.UnlockNextLevel(SaveLoadManager.LevelSets[0].Levels[0]);
            var resources = ChangedResources(folder =>
            {
                AddSet(folder, 3);
                var path = Path.Combine(folder, "level_set_1.json");
                File.WriteAllText(path, File.ReadAllText(path).Replace("\"horse\"", "\"goat\""));
            });
            Relaunch(resources);
            var sets = SaveLoadManager.LevelSets;
            // Set 3 follows set 2, which is still locked. The edited word comes from the new data,
            // while level 1 stays won and level 2 stays unlocked.
            Assert.Equal(new[] { 1, 2, 3 }, sets.Select(s => s.Number));
            Assert.False(sets[2].IsUnlocked);
            Assert.Equal("goat", sets[0].Levels[0].Words[2].Correct);
            Assert.True(sets[0].Levels[0].HasBeenWon);
            Assert.True(sets[0].Levels[1].IsUnlocked);
            Assert.False(sets[0].Levels[2].IsUnlocked);

            // a new set after an unlocked one is unlocked with its first level
            Reset();
            Boot();
            // Unlocking past level 3 of set 1 unlocks set 2 (as the next test shows), so the added
            // set 3 follows an unlocked set.
            SaveLoadManager.UnlockNextLevel(SaveLoadManager.LevelSets[0].Levels[2]);
            Relaunch(ChangedResources(folder => AddSet(folder, 3)));
            Assert.True(SaveLoadManager.LevelSets[2].IsUnlocked && SaveLoadManager.LevelSets[2].Levels[0].IsUnlocked);
        }

        [Fact]
        public void ProgressIsSavedAndReadBack()
        {
            Reset();
            Boot();
            var set = SaveLoadManager.LevelSets[0];
            set.Levels[0].Words[0].State = Word.WordState.SOLVED;
            set.Levels[0].Seconds = 4;
            // SaveLevel writes this one level. UseHint then takes the player from 5 hints to 4.
            SaveLoadManager.SaveLevel(set.Levels[0]);
            PlayerManager.PlayerInstance.UseHint();

            // All in-memory state is dropped before loading, so the asserts see only what was
            // written to disk.
            PlayerManager.PlayerInstance = null;
            SaveLoadManager.LevelSets.Clear();
            SaveLoadManager.LoadLevelSets();
            PlayerManager.Load();
            Assert.Equal(Word.WordState.SOLVED, SaveLoadManager.LevelSets[0].Levels[0].Words[0].State);
            Assert.Equal(4, SaveLoadManager.LevelSets[0].Levels[0].Seconds);
            Assert.Equal(4, PlayerManager.PlayerInstance.Hints);
            Assert.Equal("TUTORIAL", SaveLoadManager.TutorialLevelSet.Theme);
        }

        [Fact]
        public void UnlockNextLevelOpensTheNextLevelOrTheNextSet()
        {
            Reset();
            Boot();
            var sets = SaveLoadManager.LevelSets;
            // Unlocking after level 2 opens level 3 of the same set and leaves set 2 locked.
            SaveLoadManager.UnlockNextLevel(sets[0].Levels[1]);
            Assert.True(sets[0].Levels[2].IsUnlocked);
            Assert.False(sets[1].IsUnlocked);

            // After level 3, the next unlock moves on to set 2, opening the set and its first
            // level only. LoadLevelSets rereads the saves, so the asserts also show that the
            // unlock was written.
            SaveLoadManager.UnlockNextLevel(sets[0].Levels[2]);
            SaveLoadManager.LoadLevelSets();
            Assert.True(SaveLoadManager.LevelSets[0].Levels[2].IsUnlocked);
            Assert.True(SaveLoadManager.LevelSets[1].IsUnlocked);
            Assert.True(SaveLoadManager.LevelSets[1].Levels[0].IsUnlocked);
            Assert.False(SaveLoadManager.LevelSets[1].Levels[1].IsUnlocked);
        }

        /// <summary>
        /// One set numbered 1, holding one level with the two words "abc" and "de". Each call
        /// builds a new copy, so a test can change one without touching the other.
        /// </summary>
        static LevelSet NewSet() => new LevelSet
        {
            Number = 1,
            Theme = "T",
            Levels = new System.Collections.Generic.List<LevelData>
            {
                new LevelData { Number = 1, Words = new System.Collections.Generic.List<Word> { new Word { Correct = "abc" }, new Word { Correct = "de" } } }
            }
        };

        [Fact]
        public void SetsAndLevelsCompareByContentNotProgress()
        {
            var a = NewSet();
            var b = NewSet();
            // Reset progress and a won level leave two sets equal. The set's IsUnlocked flag, or a
            // word's Correct changing from "de" to "ed", makes the sets and their levels unequal.
            a.Reset();
            b.Levels[0].HasBeenWon = true;
            Assert.Equal(a, b);
            b.IsUnlocked = true;
            Assert.NotEqual(a, b);
            b = NewSet();
            b.Levels[0].Words[1].Correct = "ed";
            Assert.NotEqual(a, b);
            Assert.NotEqual(a.Levels[0], b.Levels[0]);
        }

        [Fact]
        public void ResetKeepsFlagsAndIsDirtyFollowsProgress()
        {
            var set = NewSet();
            var level = set.Levels[0];
            level.IsUnlocked = level.HasBeenWon = true;
            level.HintsUsed = 2;
            level.Words[0].State = Word.WordState.SOLVED;
            // Reset keeps IsUnlocked and HasBeenWon. It sets HintsUsed to 0, ParentNumber to the
            // set's Number 1 and Seconds to 15, and puts every word back to UNTRIED with Current
            // different from Correct.
            set.Reset();
            Assert.True(level.IsUnlocked && level.HasBeenWon);
            Assert.Equal((0, 1, 15f), (level.HintsUsed, level.ParentNumber, level.Seconds));
            Assert.All(level.Words, w => Assert.True(w.State == Word.WordState.UNTRIED && w.Current != w.Correct));
            // IsDirty is false right after Reset. Changing Seconds makes it true, and so does
            // changing a word's state after another Reset.
            Assert.False(level.IsDirty(set));

            level.Seconds = 3;
            Assert.True(level.IsDirty(set));
            set.Reset();
            level.Words[1].State = Word.WordState.BEING_GUESSED;
            Assert.True(level.IsDirty(set));
        }
    }
}
