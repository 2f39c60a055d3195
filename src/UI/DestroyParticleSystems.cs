/*
 * Removes its object once every particle system on it and its children has stopped.
 */
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.UI
{
    public class DestroyParticleSystems : MonoBehaviour
    {
        private ParticleSystem[] particles;

        private void Awake()
        {
            particles = GetComponentsInChildren<ParticleSystem>()
                .Concat(GetComponents<ParticleSystem>()).ToArray();
        }

        /// <summary>
        /// If no particle systems were found, Any is false and the object is destroyed on the first
        /// frame.
        /// </summary>
        private void Update()
        {
            if (particles.Any(p => p.IsAlive()))
            {
                return;
            }

            Destroy(gameObject);
        }
    }
}
