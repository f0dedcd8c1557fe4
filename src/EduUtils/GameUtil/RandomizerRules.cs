using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The rules a Randomizer can draw by.
    /// </summary>
    public static class RandomizerRules
    {
        /// <summary>
        /// Every value of the range comes once, in random order, before a new block starts.
        /// </summary>
        public class BlockRandom : RandomizerRule
        {
            private List<int> left = new List<int>();

            internal override int next(bool newBlock)
            {
                if (newBlock || left.Count == 0)
                {
                    left.Clear();
                    for (int value = min; value <= max; value++)
                    {
                        left.Add(value);
                    }
                }
                int index = UnityEngine.Random.Range(0, left.Count);
                lastBlock = left[index];
                left.RemoveAt(index);
                return lastBlock;
            }
        }

        /// <summary>
        /// Free draws that never give the same value twice in a row.
        /// </summary>
        public class SemiRandom : RandomizerRule
        {
            private bool drawn;

            internal override int next(bool newBlock)
            {
                int value;
                do
                {
                    value = UnityEngine.Random.Range(min, max + 1);
                } while (drawn && value == lastBlock && min < max);
                drawn = true;
                lastBlock = value;
                return value;
            }
        }
    }
}
