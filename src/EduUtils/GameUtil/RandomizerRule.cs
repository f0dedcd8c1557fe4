namespace EduUtils.GameUtil
{
    /// <summary>
    /// How a Randomizer draws its next value from min to max, both included.
    /// </summary>
    public abstract class RandomizerRule
    {
        internal int min;
        internal int max;
        protected int lastBlock;

        /// <summary>
        /// The value drawn last.
        /// </summary>
        public int getLastBlock()
        {
            return lastBlock;
        }

        internal abstract int next(bool newBlock);
    }
}
