using System.Collections.Generic;

namespace Extensions
{
    public static class EList
    {
        public static List<T> ToList<T>(this T[] array)
        {
            return new List<T>(array);
        }

        /// <summary>
        /// Shuffles in place (Fisher–Yates) with UnityEngine.Random, so a seed repeats the order.
        /// </summary>
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }
    }
}
