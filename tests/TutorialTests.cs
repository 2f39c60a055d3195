/*
 * Plays the tutorial from a first boot through to theme selection. It also checks that
 * TutorialController only moves forward through its sections, one step at a time. Shown reads
 * which sections are active, in section order, and both tests assert on it.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;
using static Tests.Scenes;
using State = Assets.Scripts.Tutorial.TutorialController.TutorialState;

namespace Tests
{
    // Job 12: the tutorial
    public class TutorialTests
    {
        static bool[] Shown(TutorialController controller) => controller.Sections.Select(s => s.Items.activeSelf).ToArray();

        [Fact]
        public void TutorialStepsInOrderAndItsWinLeadsToThemeSelection()
        {
            Reset();
            Boot();
            // Boot leaves the tutorial open on a fresh folder, and two more frames pass before the
            // first section is checked.
            Frames(2f / 60);
            var level = Find<TutorialLevel>();
            Assert.Equal(new[] { true, false, false }, Shown(level.Controller));
            // After 20 seconds the timer reads 1, and no word has reached the speller yet.
            Frames(20);
            Assert.Equal(1, level.Timer.Seconds);
            Assert.True(level.WordEntry.Speller.IsEmpty);

            DragCloudToEntry();
            Assert.Equal(new[] { false, true, false }, Shown(level.Controller));
            // A hint costs one of the 5 starting hints.
            level.UseHint();
            Assert.Equal(4, PlayerManager.PlayerInstance.Hints);
            Spell();
            // One more frame after spelling is needed before the third section shows. The second
            // cloud then leaves the sections where they are.
            Engine.Frame();
            Assert.Equal(new[] { false, false, true }, Shown(level.Controller));
            DragCloudToEntry();
            Assert.Equal(new[] { false, false, true }, Shown(level.Controller));
            Spell();

            var finished = level.GameFinishedHud;
            // The finished HUD is still hidden 2.9 seconds after the last word is spelled, and is
            // shown by 3.1 seconds.
            Frames(2.9f);
            Assert.False(finished.activeSelf);
            Frames(0.2f);
            Assert.True(finished.activeSelf);
            Assert.Null(finished.GetComponent<TutorialFinishedHud>().Image.sprite);
            Click(finished.GetComponent<TutorialFinishedHud>().BackButton);
            Assert.Equal("ThemeSelection", Scene);
        }

        [Fact]
        public void ControllerIgnoresSkippedAndRepeatedSteps()
        {
            Reset();
            TutorialController controller = null;
            Engine.Build(() =>
            {
                controller = Make<TutorialController>("Controller");
                controller.Sections = new[] { State.DRAG_CLOUDS, State.SWAP_TILES, State.PROGRESS_BAR }
                    .Select(s => new TutorialController.TutorialSection { State = s, Items = new GameObject() }).ToList();
            });
            // A jump ahead from the start is ignored, and the first step is then taken. Going back
            // from SWAP_TILES to DRAG_CLOUDS is ignored too.
            controller.SetState(State.PROGRESS_BAR);
            controller.SetState(State.DRAG_CLOUDS);
            Assert.Equal(new[] { true, false, false }, Shown(controller));
            controller.SetState(State.SWAP_TILES);
            controller.SetState(State.DRAG_CLOUDS);
            Assert.Equal(new[] { false, true, false }, Shown(controller));
        }
    }
}
