/*
 * Lays out one word as a row of tiles and lets the player drag a tile onto another to swap their
 * letters. Init builds the row. Update runs a single touch through press, drag and release, using
 * the private ghost record. UseHint fixes the leftmost unlocked position. Die throws the tiles off
 * and, on a win, spawns an effect aimed at the success bar. A swap changes only the shared Word;
 * tiles show the new letters through their own Update and return to their places.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class WordSpeller : MonoBehaviour
    {
        [HideInInspector]
        public Word CurrentWord;
        public GameObject TileHolderPrefab;
        public GameObject WordSolvedPrefab;
        public AudioSource HintAudio;
        public ProgressBar SuccessBar;
        [HideInInspector]
        public bool IsEmpty;
        /// <summary>
        /// The last tile that received a letter, used as the spot where the solved effect appears.
        /// </summary>
        private Tile lastSwapped;

        private List<Tile> tileInstances = new List<Tile>();
        /// <summary>
        /// A mutable struct held in a field, so assigning its members changes it in place.
        /// </summary>
        private SelectedTileGhost tileGhost = new SelectedTileGhost();
        private BoxCollider2D boxCollider;
        private Vector2 tileArea;

        void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
            tileArea = new Vector2(boxCollider.bounds.size.x, boxCollider.bounds.size.y);
            IsEmpty = true;
        }

        void Update()
        {
            var touchDetails = TouchUtils.GetTouchThisFrame();
            if (!touchDetails.IsSet)
            {
                return;
            }

            if (touchDetails.TouchObj.phase == TouchPhase.Began)
            {
                foreach (var tile in tileInstances)
                {
                    if (tile == null)
                    {
                        continue;
                    }
                    // Locked tiles can't be picked up; if several unlocked tiles contain the
                    // touch, the last one in the list wins.
                    if (tile.MainCollider.bounds.Contains(touchDetails.TouchPos) && !tile.IsLocked)
                    {
                        tileGhost.tile = tile;
                        tileGhost.startPosition = tile.transform.position;
                        App.Instance.Sound.Play(SoundManager.SoundType.TILE_UP);
                    }
                }
            }

            if (touchDetails.TouchObj.phase == TouchPhase.Stationary || touchDetails.TouchObj.phase == TouchPhase.Moved)
            {
                if (tileGhost.tile != null)
                {
                    tileGhost.tile.transform.position = touchDetails.TouchPos;
                }
            }

            // Release swaps with each other unlocked tile under the touch. The dragged tile then
            // snaps back to where it started, since tile positions never change with letters.
            if (touchDetails.TouchObj.phase == TouchPhase.Ended && tileGhost.tile != null)
            {
                foreach (var tile in tileInstances)
                {
                    if (tile != null && tile != tileGhost.tile)
                    {
                        if (tile.MainCollider.bounds.Contains(touchDetails.TouchPos) && !tile.IsLocked)
                        {
                            CurrentWord.Swap(tile.Index, tileGhost.tile.Index);
                            tile.OnReceive();

                            App.Instance.Sound.Play(SoundManager.SoundType.TILE_DOWN);
                            lastSwapped = tile;
                        }
                    }
                }

                tileGhost.tile.transform.position = tileGhost.startPosition;
                tileGhost.tile = null;
            }
        }

        /// <summary>
        /// Tile size is the smaller of an equal share of the collider's width and its height. For
        /// an 8×1.5 area and 4 letters that is min(2, 1.5) = 1.5, giving a total width of 6 and
        /// tile centres at -2.25, -0.75, 0.75 and 2.25 from the collider's centre. Clearing the
        /// list drops old references without destroying their objects.
        /// </summary>
        public void Init(Word word)
        {
            CurrentWord = word;
            tileInstances.Clear();
            int letterCount = CurrentWord.Current.Length;
            float tileDimension = Mathf.Min(tileArea.x / letterCount, tileArea.y);
            float totalWidth = tileDimension * letterCount;

            for (int i = 0; i < letterCount; i++)
            {
                GameObject t = Instantiate(TileHolderPrefab, Vector2.zero, Quaternion.identity, transform);
                var tile = t.GetComponentInChildren<Tile>();
                var tileCollider = tile.MainCollider.bounds;
                // The offset from this object's position to the collider centre, moved left by
                // half the total width and right by half a tile, so each tile sits centred in its
                // slot.
                var newPosition = new Vector2(boxCollider.bounds.center.x - transform.position.x - totalWidth / 2 + tileDimension / 2 + tileDimension * i, 0);
                t.transform.localPosition = newPosition;
                tile.transform.localPosition = Vector3.zero;
                // Scale is multiplied by the ratio of the target size to the collider's current
                // world size, making each tile's collider tileDimension across.
                tile.transform.localScale = new Vector3(tileDimension / tileCollider.size.x * tile.transform.localScale.x, tileDimension / tileCollider.size.y * tile.transform.localScale.y, tile.transform.localScale.z);
                tile.Word = CurrentWord;
                tile.Index = i;
                tileInstances.Add(tile);
            }
            IsEmpty = false;
        }

        public void UseHint()
        {
            // Row order matches Index order, so the first unlocked tile's position gives the
            // letter needed from Correct. The swap partner is the first unlocked tile now showing
            // that letter. It can be the same tile, and then the tile is only locked. For Correct
            // "cat" and Current "tac", index 0 needs C, which is found at index 2, and the swap
            // gives "cat". At least one unlocked tile must exist, as First throws otherwise.
            var lockedTile = tileInstances.First(x => !x.IsLocked);
            var lockedTileIndex = tileInstances.IndexOf(lockedTile);
            var neededChar = CurrentWord.Correct[lockedTileIndex];
            var vacantNeeded = tileInstances.First(t => !t.IsLocked && t.Character == char.ToUpper(neededChar));
            CurrentWord.Swap(lockedTile.Index, vacantNeeded.Index);
            lockedTile.IsLocked = true;
            lockedTile.OnReceive();
            lastSwapped = lockedTile;
            App.Instance.Sound.Play(SoundManager.SoundType.HINT);
        }

        /// <summary>
        /// Throws every tile off with physics and clears the row; on success also spawns the solved
        /// effect.
        /// </summary>
        public void Die(bool wasSuccessful)
        {
            foreach (var tile in tileInstances)
            {
                tile.IsLocked = true;
                var tileObject = tile.gameObject;
                // The holder goes at the end of the frame; the tile leaves it first and survives.
                Destroy(tileObject.transform.parent.gameObject);
                tileObject.transform.parent = null;
                tileObject.AddComponent<DestroyAfterSeconds>();
                Rigidbody2D tileRigidbody = tileObject.AddComponent<Rigidbody2D>();
                tileRigidbody.gravityScale = 4;
                tileRigidbody.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(12f, 16f)), ForceMode2D.Impulse);
            }
            IsEmpty = true;

            if (!wasSuccessful)
            {
                return;
            }

            if (WordSolvedPrefab == null)
            {
                return;
            }
            // Falls back to a random tile when nothing has been swapped since the last successful
            // Die.
            var toAnimate = lastSwapped ?? RandomUtils.GetRandomElement(tileInstances);
            var position = toAnimate.transform.position;
            GameObject wordSolvedObject = Instantiate(WordSolvedPrefab, position, Quaternion.identity, null);

            App.Instance.Sound.Play(SoundManager.SoundType.HINT);
            App.Instance.Sound.Play(SoundManager.SoundType.SUCCESS);

            // The effect's mover component is optional; when present, it is sent toward the bar's
            // current right edge.
            var particlesToProgressBar = wordSolvedObject.GetComponent<ParticlesToProgressBar>();
            if (particlesToProgressBar != null)
            {
                particlesToProgressBar.SetDestination(SuccessBar.GetCurrentRight());
            }

            lastSwapped = null;
            // The tiles were unparented above, so this removes only children that still contain a
            // Tile.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                if (t.GetComponentInChildren<Tile>() != null)
                {
                    Destroy(t.gameObject);
                }
            }
        }

        struct SelectedTileGhost
        {
            public Tile tile;
            public Vector2 startPosition;
        }
    }
}
