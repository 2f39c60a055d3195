using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class RandomUtils
    {
        /// <summary>
        /// The same letters in a random order (which may be the original order).
        /// </summary>
        public static string Shuffle(string s)
        {
            char[] chars = s.ToCharArray();
            for (int i = chars.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                char temp = chars[i];
                chars[i] = chars[j];
                chars[j] = temp;
            }
            return new string(chars);
        }

        public static T GetRandomElement<T>(this List<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }
    }
}
