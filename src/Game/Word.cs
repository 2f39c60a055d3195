/*
 * Holds a word's answer, its current letter order and its state; tiles read Current by index and
 * Swap rewrites it. Reset shuffles Correct into Current and draws again while the result equals
 * Correct, so a word never starts solved.
 */
using UnityEngine;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Game
{
    [System.Serializable]
    public class Word
    {
        public string Correct;
        [HideInInspector]
        public string Current;
        [HideInInspector]
        public WordState State = WordState.UNTRIED;

        public bool IsCorrect => Correct == Current;

        public void Swap(int a, int b)
        {
            // Strings are immutable, so the swap goes through a char array and a new string;
            // swapping an index with itself leaves Current unchanged.
            char[] charArray = Current.ToCharArray();
            char temp = charArray[a];
            charArray[a] = charArray[b];
            charArray[b] = temp;
            Current = new string(charArray);
        }

        public void Reset()
        {
            do
            {
                Current = RandomUtils.Shuffle(Correct);
            } while (IsCorrect);

            State = WordState.UNTRIED;
        }

        public enum WordState
        {
            BEING_GUESSED,
            SOLVED,
            UNTRIED
        }
    }
}
