/*
 * Animates a UI bar's width toward a target fraction of an outer rect's width, easing in after a
 * delay and firing particles and a sound when it arrives. Init snaps the bar to a value with no
 * animation. SetProgress sets a new target and restarts the delay. After the delay, Update grows
 * the bar each frame through GetProgress and keeps both particle systems at the bar's right edge.
 * GetCurrentRight gives that edge in world space, using corners refreshed every frame.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class ProgressBar : MonoBehaviour
    {
        public RectTransform Outer;
        public float AccelerationTension = 5;
        public ParticleSystem BurstParticles;
        public ParticleSystem GrowingParticles;
        public AudioSource BurstAudio;
        public float MillisBeforeGrowing = 1000;
        public float AnimationMillis;

        private RectTransform inner;
        /// <summary>
        /// Full outer width and height, captured once in Awake; a progress of 1 makes the bar as
        /// wide as Outer.
        /// </summary>
        private Vector2 size;
        private Vector3[] worldCorners;
        private float currentAnimTime;
        /// <summary>
        /// Milliseconds since growth may begin; SetProgress makes it negative, so the first
        /// MillisBeforeGrowing ms are a wait.
        /// </summary>
        private float timeGrowing;
        private float currentProgress;
        private float desiredProgress;

        private void Awake()
        {
            size = new Vector2(Outer.rect.width, Outer.rect.height);
            inner = (RectTransform)transform;
            worldCorners = new Vector3[4];
            inner.GetWorldCorners(worldCorners);
        }

        private void Update()
        {
            inner.GetWorldCorners(worldCorners);

            // A target at or below the current value leaves the bar as it is; only Init moves it
            // down.
            if (currentProgress >= desiredProgress)
            {
                return;
            }

            timeGrowing += Time.deltaTime * 1000;
            // Growing particles start only once the pre-growth delay has run out.
            if (timeGrowing >= 0 && !GrowingParticles.isPlaying)
            {
                GrowingParticles.Play();
            }

            if (currentProgress < desiredProgress)
            {
                currentProgress = GetProgress();
            }

            inner.sizeDelta = new Vector2(size.x * currentProgress, inner.rect.height);
            var burstPosition = new Vector3(inner.rect.xMax, (inner.rect.yMax + inner.rect.yMin) / 2);
            GrowingParticles.transform.localPosition = burstPosition;
            BurstParticles.transform.localPosition = burstPosition;

            // Arrival is caught in the frame progress reaches the target, and the early return
            // above stops it repeating; a zero target never bursts.
            if (currentProgress >= desiredProgress && currentProgress != 0)
            {
                GrowingParticles.Stop();
                BurstParticles.Play();
                BurstAudio.Play();
            }
        }

        /// <summary>
        /// Each frame closes a share of the remaining gap, and that share rises with the square of
        /// the elapsed fraction, so growth starts slow and speeds up. With AnimationMillis 1000,
        /// tension 5 and 200 ms in, the share is 0.2²·5 = 0.2, so a bar at 0.3 aiming for 0.8 moves
        /// to 0.4. Past about 45% of AnimationMillis the share reaches 1 and the bar lands on the
        /// target. While timeGrowing is negative the share is 0.
        /// </summary>
        private float GetProgress()
        {
            float difference = Mathf.Abs(currentProgress - desiredProgress);
            float percentThroughAnim = Mathf.Clamp01(Mathf.Min(Mathf.Max(timeGrowing, 0) / AnimationMillis, 1));
            float additionAmount = Mathf.Min(1, percentThroughAnim * percentThroughAnim * AccelerationTension);
            return Mathf.Clamp(currentProgress + additionAmount * difference, 0f, desiredProgress);
        }

        /// <summary>
        /// Needs Awake to have run, since it uses inner and size; it also stops any running
        /// particles.
        /// </summary>
        public void Init(float progress)
        {
            currentProgress = desiredProgress = progress;
            inner.sizeDelta = new Vector2(size.x * currentProgress, inner.rect.height);
            var burstPosition = new Vector3(inner.rect.xMax, (inner.rect.yMax + inner.rect.yMin) / 2);
            GrowingParticles.transform.localPosition = burstPosition;
            BurstParticles.transform.localPosition = burstPosition;
            BurstParticles.Stop();
            GrowingParticles.Stop();
        }

        public void SetProgress(float progress)
        {
            desiredProgress = progress;
            timeGrowing = -MillisBeforeGrowing;
        }

        /// <summary>
        /// Corners run bottom-left, top-left, top-right, bottom-right, so this is the right edge at
        /// mid-height.
        /// </summary>
        public Vector2 GetCurrentRight()
        {
            return new Vector2(worldCorners[2].x, (worldCorners[0].y + worldCorners[1].y) / 2);
        }
    }
}
