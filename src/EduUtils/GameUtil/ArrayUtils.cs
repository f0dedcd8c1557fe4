using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Shuffles the list in place; every order is equally likely.
        /// </summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }
    }
}
