/*
 * Draws a yellow box matching this transform's position and scale in the scene view, unless
 * ShouldShow is off.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class VisualiseBounds : MonoBehaviour
    {
        public bool ShouldShow = true;

        void OnDrawGizmos()
        {
            if (!ShouldShow)
            {
                return;
            }

            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(transform.position, transform.localScale);
        }
    }
}
