/*
 * Spawns a set number of particle bursts at random points after an initial delay, then removes
 * itself. The coroutine begins in Awake and waits Delay seconds. Before each burst it waits a
 * random gap between MinTimeExplosion and MaxTimeExplosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class WinParticles : MonoBehaviour
    {
        public ParticleSystem Particles;
        public int ExplosionCount;
        public float MinTimeExplosion;
        public float MaxTimeExplosion;
        public float Delay;

        void Awake()
        {
            StartCoroutine(DoExplosions());
        }

        private IEnumerator DoExplosions()
        {
            float explosionCount = 0;

            yield return new WaitForSeconds(Delay);
            while (explosionCount < ExplosionCount)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(MinTimeExplosion, MaxTimeExplosion));
                // Integer Range excludes its upper bound, so each coordinate is a whole number
                // from -8 to 7.
                Instantiate(Particles, new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-8, 8)), Quaternion.identity);
                explosionCount++;
            }

            Destroy(gameObject);
        }
    }
}
