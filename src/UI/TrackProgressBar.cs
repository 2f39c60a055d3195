/*
 * Keeps a particle effect level with the top of a scaling progress bar, in the editor as well.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    [ExecuteInEditMode]
    public class TrackProgressBar : MonoBehaviour
    {
        public Transform ProgressBar;

        private ParticleSystem particles;

        private void Awake()
        {
            particles = GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            // y is the bar's position plus its y scale, e.g. 1 + 0.5 = 1.5; x is left unchanged.
            particles.transform.position = new Vector2(
                particles.transform.position.x,
                ProgressBar.position.y + ProgressBar.localScale.y
            );
        }
    }
}
