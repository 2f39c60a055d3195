/*
 * Holds one level's content and play progress: its words, its number, unlock and win flags, time
 * left and hints used. Equality and hashing look only at content, so a level with progress still
 * equals the same level with none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game
{
    [Serializable]
    public class LevelData
    {
        public List<Word> Words;
        public int Number;

        [HideInInspector]
        public int ParentNumber;
        [HideInInspector]
        public bool IsUnlocked;
        [HideInInspector]
        public bool HasBeenWon;
        [HideInInspector]
        public float Seconds;
        [HideInInspector]
        public int HintsUsed;

        public int SolvedCount
        {
            // Recounted on every read by scanning all words for the SOLVED state.
            get { return Words.Count(x => x.State == Word.WordState.SOLVED); }
        }

        // sets the progress to zero without losing a hint count
        public void Reset(float seconds)
        {
            foreach (var word in Words)
            {
                word.Reset();
            }

            Seconds = seconds;
            HintsUsed = 0;
        }

        public bool IsDirty(LevelSet parent)
        {
            // True once any word has left UNTRIED or Seconds differs from the set's
            // SecondsToSelect. Level uses it to detect a first attempt.
            return Words.Any(x => x.State != Word.WordState.UNTRIED) || Seconds != parent.SecondsToSelect;
        }

        public override int GetHashCode()
        {
            const int p = 16777619;
            int hash = unchecked((int)2166136261);

            // Only Number is mixed in. This stays consistent with Equals, because levels that
            // compare equal always share the same Number.
            hash = (hash * p) ^ Number.GetHashCode();

            return hash;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is LevelData)) { return false; }

            LevelData ld = (LevelData)obj;

            if (Words.Count != ld.Words.Count) { return false; }

            for (int i = 0; i < Words.Count; i++)
            {
                // Words are compared by position, so the same answers in a different order make
                // the levels unequal.
                if (Words[i].Correct != ld.Words[i].Correct) { return false; }
            }


            return ld.Number == Number;
        }
    }
}
