/*
 * Counts a level's time down each frame, mirrors it into the level's data and shows it rounded up.
 * In the last three seconds it changes colour and ticks once a second. At zero it tells the level
 * the timer finished and plays an explosion. SetState loads the choosing or spelling duration from
 * the level set, and IsPaused or a finished level freezes the count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game
{
    [RequireComponent(typeof(TextMeshPro))]
    public class Timer : MonoBehaviour
    {
        private const int PANIC_TIME = 3;
        private const string TEXT_FORMAT = "{0}";

        public float Seconds;
        public Color NormalColour;
        public Color RunningOutColour;
        public ILevel Level;
        [HideInInspector]
        public bool IsPaused;
        [HideInInspector]
        public bool CanFinish = true;

        private TextMeshPro text;
        private float timeInPanic;

        private void Awake()
        {
            Level = GameObject.FindWithTag("Level").GetComponent<ILevel>();
            text = GetComponent<TextMeshPro>();
        }

        void Update()
        {
            if (IsPaused || Level == null || Level.IsLevelFinished)
            {
                return;
            }

            // When CanFinish is false the floor is 1, so the count stops at one second and never
            // reaches the finish branch.
            Seconds = Mathf.Clamp(Seconds - Time.deltaTime, CanFinish ? 0 : 1, Mathf.Infinity);
            Level.LevelData.Seconds = Seconds;
            // Ceiling keeps the display one step ahead: 2.3 shows as 3, and 3 appears only until
            // the value drops below it.
            text.text = string.Format(TEXT_FORMAT, Math.Ceiling(Seconds));
            text.color = Seconds > PANIC_TIME ? NormalColour : RunningOutColour;

            if (Seconds <= PANIC_TIME)
            {
                // Time is accumulated so that one tick plays per full second spent at or under
                // PANIC_TIME.
                timeInPanic += Time.deltaTime;
                if (timeInPanic >= 1)
                {
                    App.Instance.Sound.Play(SoundManager.SoundType.CLOCK_TICK);
                    timeInPanic = 0;
                }
            }

            // This repeats every frame while Seconds is zero, until Level reports the level
            // finished.
            if (Seconds <= 0)
            {
                Level.TimerFinished();
                App.Instance.Sound.Play(SoundManager.SoundType.EXPLOSION);
            }
        }

        public void SetState(TimerState state)
        {
            var currentLevelSet = Level.LevelSet;
            this.Seconds = state == TimerState.CHOOSING ? currentLevelSet.SecondsToSelect : currentLevelSet.SecondsToSolve;
        }

        public enum TimerState
        {
            CHOOSING,
            SPELLING
        }
    }
}
