/*
 * Stacks unsolved words as rows of tiles, upward from the bottom of a rect, and draws a limit line
 * at the row count the level allows. The rect's height is split into ten rows, which sets the tile
 * size. Init must run before AddWordStackSet, because it fills in the corners, the tile size and
 * the limit. Adding a word lays out every row again and, once the stack is one row from the limit,
 * recolours all the tiles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class WordStack : MonoBehaviour
    {
        /// <summary>
        /// Rows that fit in the rect's full height, whatever the level's allowance.
        /// </summary>
        private const int MAX_UNSOLVED_ALLOWED = 10;
        public GameObject TilePrefab;
        public Color NearlyLostColour;
        [HideInInspector]
        public List<WordCloud> WordClouds;

        private RectTransform rectTransform;
        private LineRenderer lineRenderer;
        private Vector3[] stackCorners = new Vector3[4];
        private float tileSize;
        private int allowedUnsolvedCount;
        private List<WordStackSet> wordStackSets = new List<WordStackSet>();

        /// <summary>
        /// Full means a row sits above the line: with an allowance of 6, that is seven words.
        /// Nearly full starts one row below the line, at five words.
        /// </summary>
        public bool IsFull => wordStackSets.Count() > allowedUnsolvedCount;
        public bool IsNearlyFull => wordStackSets.Count() >= allowedUnsolvedCount - 1;

        public void Init(int allowedUnsolvedCount)
        {
            this.allowedUnsolvedCount = allowedUnsolvedCount;
            rectTransform = (RectTransform)transform;
            rectTransform.GetWorldCorners(stackCorners);

            lineRenderer = GetComponent<LineRenderer>();
            var height = Mathf.Abs(stackCorners[0].y - stackCorners[1].y);
            tileSize = height / MAX_UNSOLVED_ALLOWED;
            float newLineHeight = stackCorners[0].y + tileSize * allowedUnsolvedCount;
            lineRenderer.SetPosition(0, new Vector3(stackCorners[0].x, newLineHeight, 0));
            lineRenderer.SetPosition(1, new Vector3(stackCorners[2].x, newLineHeight, 0));
            AssignColourCycleProperties();
        }

        public void AddWordStackSet(Word word)
        {
            WordStackSet wordStackSet = new WordStackSet();
            wordStackSet.Tiles = new List<Tile>();
            wordStackSet.Word = word;
            for (int i = 0; i < wordStackSet.Word.Current.Length; i++)
            {
                // Tiles are created with no parent and placed in world space.
                var tile = Instantiate(TilePrefab).GetComponent<Tile>();
                tile.Word = word;
                tile.Index = i;
                wordStackSet.Tiles.Add(tile);
            }

            wordStackSets.Add(wordStackSet);

            for (int i = 0; i < wordStackSets.Count; i++)
            {
                var currentWordStackSet = wordStackSets[i];
                int letterCount = currentWordStackSet.Word.Current.Length;
                float totalWidth = tileSize * letterCount;
                // Row i is centred half a tile above its lower edge: bottom + tileSize·(i + 0.5).
                float newPositionY = stackCorners[0].y - tileSize / 2 + tileSize * (i + 1);

                for (int j = 0; j < currentWordStackSet.Tiles.Count; j++)
                {
                    var tile = currentWordStackSet.Tiles[j];
                    var tileCollider = tile.GetComponent<BoxCollider2D>().bounds;
                    // Rows are centred on world x = 0, not on the rect.
                    var newPosition = new Vector2(-totalWidth / 2 + tileSize / 2 + tileSize * j, newPositionY);
                    tile.transform.position = newPosition;
                    // World bounds grow with scale, so a tile that is already tileSize wide gets a
                    // ratio of 1, and laying the rows out again keeps their size.
                    tile.transform.localScale = new Vector3(tileSize / tileCollider.size.x * tile.transform.localScale.x, tileSize / tileCollider.size.y * tile.transform.localScale.y, tile.transform.localScale.z);
                }
            }

            AssignColourCycleProperties();
        }

        /// <summary>
        /// Only ever sets the warning colour. Reading material gives each renderer its own copy, so
        /// other objects that share the material are not changed. Called from Init it colours
        /// nothing, since the stack is still empty.
        /// </summary>
        private void AssignColourCycleProperties()
        {
            if (IsNearlyFull)
            {
                foreach(var wordStackSet in wordStackSets)
                {
                    foreach(var tile in wordStackSet.Tiles)
                    {
                        var meshRenderer = tile.GetComponent<MeshRenderer>();
                        meshRenderer.material.SetColor("_FirstColour", NearlyLostColour);
                    }
                }
            }
        }

        public struct WordStackSet
        {
            /// <summary>
            /// The struct lives in a list, but Tiles is a list reference, so every copy shares the
            /// same tile list.
            /// </summary>
            public Word Word;
            public List<Tile> Tiles;
        }
    }
}
