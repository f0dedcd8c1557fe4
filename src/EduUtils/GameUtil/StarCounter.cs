namespace EduUtils.GameUtil
{
    /// <summary>
    /// Keeps a game's figures for the star view: how many answers it had and how many were bad.
    /// </summary>
    public static class StarCounter
    {
        public static int answers;
        public static int badAnswers;

        public static void setAnswers(int answers, int badAnswers)
        {
            StarCounter.answers = answers;
            StarCounter.badAnswers = badAnswers;
        }
    }
}
