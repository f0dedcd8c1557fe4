namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws whole numbers from min to max, both included, under its rule. The default rule gives
    /// every value of the range once, in random order, before any value repeats.
    /// </summary>
    public class Randomizer
    {
        public RandomizerRule randomRule;

        public Randomizer(int min, int max) : this(new RandomizerRules.BlockRandom(), min, max)
        {
        }

        private Randomizer(RandomizerRule rule, int min, int max)
        {
            randomRule = rule;
            randomRule.min = min;
            randomRule.max = max;
        }

        public static Randomizer CreateRandomizer<T>(int min, int max) where T : RandomizerRule, new()
        {
            return new Randomizer(new T(), min, max);
        }

        /// <summary>
        /// With newBlock, the rule starts over first, so the value may repeat any earlier one.
        /// </summary>
        public int getRandom(bool newBlock = false)
        {
            return randomRule.next(newBlock);
        }
    }
}
