/*
 * Walks the menu scenes: moving between ThemeSelection, Store, Settings, LevelSelection and
 * Tutorial, the theme and level cards built from SaveLoadManager's level sets, the settings screen
 * and SoundManager. Each test starts from the shared Start or Boot setup and checks scene names,
 * card texts, App's current set and level, and saved player state.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.LevelSelection;
using Assets.Scripts.Settings;
using Assets.Scripts.ThemeSelection;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Scenes;

namespace Tests
{
    // Jobs 3, 4, 5, 13 and 15: navigation, theme and level selection, settings, sound
    public class MenuTests
    {
        [Fact]
        public void ScenesOpenByNameAndBackReturnsButNeverLeavesTheFirst()
        {
            Start();
            Click(Find<ThemeSelectionHud>().StoreButton);
            Assert.Equal("Store", Scene);
            Click(Find<StoreHud>().SettingsButton);
            Assert.Equal("Settings", Scene);
            // Back returns to the scene that opened the current one, so Settings opened from Store
            // goes back to Store.
            Click(Find<SettingsHud>().BackButton);
            Assert.Equal("Store", Scene);
            Click(Find<StoreHud>().BackButton);
            Click(Find<ThemeSelectionHud>().SettingsButton);
            Click(Find<SettingsHud>().BackButton);
            Assert.Equal("ThemeSelection", Scene);

            Open("LevelSelection");
            var hud = Find<LevelSelectionHud>();
            Click(hud.StoreButton);
            // LoadPreviousScene is called directly rather than through a button, so a frame is run
            // before looking up the scene it loads.
            App.Instance.LoadPreviousScene();
            Engine.Frame();
            Click(Find<LevelSelectionHud>().SettingsButton);
            Assert.Equal("Settings", Scene);
            App.Instance.LoadPreviousScene();
            Engine.Frame();
            Click(Find<LevelSelectionHud>().BackButton);
            Assert.Equal("ThemeSelection", Scene);

            // back on the first scene: the tutorial, then nowhere
            Reset();
            // Boot alone starts from the first scene, so going back from there opens the Tutorial.
            Boot();
            App.Instance.LoadPreviousScene();
            Engine.Frame();
            Assert.Equal("Tutorial", Scene);
            Click(Find<TutorialHud>().BackButton);
            Assert.Equal("ThemeSelection", Scene);
        }

        [Fact]
        public void ThemeSelectionShowsACardPerSetAndOpensOnlyUnlockedOnes()
        {
            Start();
            SaveLoadManager.LevelSets[0].Levels[0].HasBeenWon = true;
            Open("ThemeSelection");
            var container = Find<ThemeSelectionController>().ThemeContainer.transform;
            // The cards sit between two padding entries named Empty, one on each side.
            Assert.Equal(new[] { "Empty", "Progress", "Unlocked", "Locked", "Empty" },
                Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).gameObject.name));
            var progress = Find<Progress>();
            // One won level out of the five in the two sets (three and two) gives 20%, and the
            // radial fill is 0.2.
            Assert.Equal("20%", progress.PercentageText.text);
            Assert.Equal(0.2f, progress.RadialFill.fillAmount, 3);
            var cards = UnityEngine.Object.FindObjectsOfType<ThemeItem>();
            Assert.Equal(("APPRENTICE", "ANIMALS", "1/3"), (cards[0].DifficultyText.text, cards[0].ThemeText.text, cards[0].CompletedText.text));
            Assert.Equal(("ACE", "0/2"), (cards[1].DifficultyText.text, cards[1].CompletedText.text));
            Assert.Null(cards[0].ThemeImage.sprite);

            // Clicking the locked card leaves the player on ThemeSelection; the unlocked one opens
            // LevelSelection with its set made current.
            Click(cards[1].GetComponent<Button>());
            Assert.Equal("ThemeSelection", Scene);
            Click(cards[0].GetComponent<Button>());
            Assert.Equal("LevelSelection", Scene);
            Assert.Same(SaveLoadManager.LevelSets[0], App.Instance.CurrentLevelSet);
        }

        [Fact]
        public void LevelSelectionShowsEachLevelByStateAndOpensOnlyUnlockedOnes()
        {
            Start();
            var set = SaveLoadManager.LevelSets[0];
            set.Levels[0].HasBeenWon = true;
            set.Levels[1].IsUnlocked = true;
            App.Instance.CurrentLevelSet = set;
            Open("LevelSelection");
            Assert.Equal("ANIMALS", Find<LevelSelectionHeader>().ThemeText.text);
            var items = UnityEngine.Object.FindObjectsOfType<LevelSelectionItem>();
            // Items are named by state: won, unlocked and locked in level order, and the locked
            // one still shows its number 3.
            Assert.Equal(new[] { "Completed", "Unlocked", "Locked" }, items.Select(i => i.gameObject.name));
            Assert.Equal("3", items[2].NumberText.text);

            // Clicking a locked level does nothing; an unlocked one opens GameScene with that
            // level made current.
            Click(items[2].GetComponent<Button>());
            Assert.Equal("LevelSelection", Scene);
            Click(items[1].GetComponent<Button>());
            Assert.Equal("GameScene", Scene);
            Assert.Same(set.Levels[1], App.Instance.CurrentLevel);
        }

        [Fact]
        public void SettingsToggleSoundAndReplayTheTutorial()
        {
            Start();
            Open("Settings");
            var settings = Find<SettingsController>();
            Assert.Equal("ON", settings.SoundText.text);
            // Sound off sets AudioListener.volume to 0 and is saved, so it reads back as off after
            // reloading; turning it on again sets the volume to 1.
            Click(settings.SoundButton);
            Assert.Equal("OFF", settings.SoundText.text);
            Assert.Equal(0, AudioListener.volume);
            PlayerManager.Load();
            Assert.False(PlayerManager.PlayerInstance.IsSoundOn);
            Click(settings.SoundButton);
            Assert.Equal(1, AudioListener.volume);

            // Replaying the tutorial makes the tutorial level set current before opening the
            // Tutorial scene.
            Click(settings.TutorialButton);
            Assert.Equal("Tutorial", Scene);
            Assert.Same(SaveLoadManager.TutorialLevelSet, App.Instance.CurrentLevelSet);
        }

        [Fact]
        public void SoundPlaysTheNamedSourceOnlyWhileSoundIsOn()
        {
            Reset();
            var sound = Boot();
            // Play starts only the source named by the sound type, and nothing plays once sound
            // has been turned off.
            sound.Play(SoundManager.SoundType.HINT);
            Assert.True(sound.Hint.isPlaying);
            Assert.False(sound.Success.isPlaying);

            PlayerManager.PlayerInstance.ToggleSound();
            sound.Play(SoundManager.SoundType.SUCCESS);
            Assert.False(sound.Success.isPlaying);
        }
    }
}
