/*
 * Shows one letter of a shared Word, read live at Index from Word.Current, so a swap in the Word
 * changes what the tile displays on its next Update without moving the tile. Locked tiles are
 * repainted in the locked colours each frame, and OnReceive forwards to an optional animator.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Scripts.Game
{
    public class Tile : MonoBehaviour
    {
        public TextMeshPro Text;
        public SpriteRenderer Inner;
        public SpriteRenderer Outer;
        public Color LockedInnerColour;
        public Color LockedOuterColour;
        public Color LockedTextColour;
        [HideInInspector]
        public Collider2D MainCollider;
        [HideInInspector]
        public Word Word;
        [HideInInspector]
        public int Index;
        [HideInInspector]
        public bool IsLocked;

        private SpriteRenderer sprite;
        private WordSpellerTileAnimator animator;

        /// <summary>
        /// Uppercases the current letter; Word and Index must be set before this is read.
        /// </summary>
        public char Character => char.ToUpper(Word.Current[Index]);
        public string Letter => Character.ToString();

        void Awake()
        {
            MainCollider = GetComponent<Collider2D>();
            animator = GetComponent<WordSpellerTileAnimator>();
        }

        void Update()
        {
            // Until a Word is assigned, the tile keeps whatever text it already had.
            if (Word == null)
            {
                return;
            }

            Text.text = Letter;
            // Colours are only written while locked.
            if (IsLocked)
            {
                Inner.color = LockedInnerColour;
                Outer.color = LockedOuterColour;
                Text.color = LockedTextColour;
            }
        }

        public void OnReceive()
        {
            if (animator != null)
            {
                animator.OnReceive();
            }
        }
    }
}
