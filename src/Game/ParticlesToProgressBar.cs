using UnityEngine;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Moves a particle body to a target over MillisToDestination after an initial MillisDelay.
    /// </summary>
    public class ParticlesToProgressBar : MonoBehaviour
    {
        public float MillisToDestination;
        public float MillisDelay;

        private Rigidbody2D body;
        private ParticleSystem[] particles;
        private float millisMoving;
        private bool isDestinationSet;
        private Vector2 destination;
        private Vector2 positionAtStart;

        private void Awake()
        {
            body = GetComponent<Rigidbody2D>();
            particles = GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            if (!isDestinationSet) { return; }

            // Time is counted in milliseconds to match the public settings.
            millisMoving += Time.deltaTime * 1000;

            // Emission stops on arrival but movement keeps running each frame.
            if (millisMoving >= MillisToDestination)
            {
                foreach (var particle in particles)
                {
                    particle.Stop();
                }
            }

            // since the particle system is slow, we write our own lerp
            // get progress as float
            float progress = millisMoving / MillisToDestination;

            // get next point to move to
            var nextX = Mathf.Lerp(positionAtStart.x, destination.x, progress);
            // Lerp clamps progress to 0..1, so the body holds at the start during the delay and at
            // the destination afterwards.
            var nextY = Mathf.Lerp(positionAtStart.y, destination.y, progress);

            // move here
            body.MovePosition(new Vector2(nextX, nextY));
        }

        // sets the desitnation of which the particles will arrive at
        public void SetDestination(Vector2 dest)
        {
            isDestinationSet = true;
            destination = dest;
            positionAtStart = transform.position;
            // Starting negative holds the body still for the delay; with 200 ms delay and 500 ms
            // travel it arrives 700 ms after this call.
            millisMoving = -MillisDelay;
        }


    }

}
