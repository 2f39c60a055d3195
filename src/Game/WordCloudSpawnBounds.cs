/*
 * Tells whether a point lies outside each side of a rect and picks random points in it for
 * spawning or re-entry. The world corners are read once in Awake, in the order bottom-left,
 * top-left, top-right, bottom-right. Later moves of the rect are therefore not seen.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    [RequireComponent(typeof(RectTransform))]
    public class WordCloudSpawnBounds : MonoBehaviour
    {
        private RectTransform rect;
        private Vector3[] corners;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
            corners = new Vector3[4];
            rect.GetWorldCorners(corners);
        }

        public bool IsOutsideRight(Vector2 position)
        {
            return position.x > corners[2].x;
        }

        public bool IsOutsideLeft(Vector2 position)
        {
            return position.x < corners[0].x;
        }

        public bool IsOutsideTop(Vector2 position)
        {
            return position.y > corners[1].y;
        }

        public bool IsOutsideBottom(Vector2 position)
        {
            return position.y < corners[0].y;
        }

        public bool IsInsideBounds(Vector2 position)
        {
            // Points exactly on an edge count as inside.
            return !IsOutsideRight(position) && !IsOutsideLeft(position) && !IsOutsideTop(position) && !IsOutsideBottom(position);
        }

        public Vector2 GetRestartPosition()
        {
            // Re-entry is on the left edge, at a random height taken between the right edge's top
            // and bottom corners.
            return new Vector2(corners[0].x, Random.Range(corners[2].y, corners[3].y));
        }

        public Vector2 GetSpawnPosition()
        {
            return new Vector2(Random.Range(corners[0].x, corners[2].x), Random.Range(corners[0].y, corners[1].y));
        }
    }
}
