/*
 * Plays the fish game. Card questions are read from the last "Asking for:" line and answered by
 * clicking the card whose shown child has that name. A right card opens a path level. There,
 * dragging handle2 sets the path height, play runs the animal, and the printed lines show whether
 * it hit a rock, collected the starfish or finished badly.
 */
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class FishiesTests : Player
{
    public FishiesTests() : base("FishiesLevelManager")
    {
    }

    private static string[] cards = { "card1", "card2", "card3", "card4" };

    private string asked()
    {
        // "Asking for:" is 11 characters long, so the rest of the line is the asked name as
        // compared with Shows.
        return Lines().Last(l => l.StartsWith("Asking for:")).Substring(11);
    }

    private void answerCard()
    {
        Do("wait 1");
        // Single fails the test if no card, or more than one card, shows the asked name.
        Do("click " + cards.Single(c => Shows(c) == asked()));
        Do("wait 1");
    }

    private void playPath(float starY)
    {
        Do("drag handle2 0 " + starY);
        Do("click play");
        Do("wait 9");
    }

    [Fact]
    public void Card_question_right_card_opens_the_path_level()
    {
        Do("wait 1");
        Do("click replay");
        // After replay the question clip has been heard twice: once at the start and once more.
        Assert.Equal(2, Count("♪ " + asked()));
        string wrong = cards.First(c => Shows(c) != asked());
        Do("click " + wrong);
        Do("wait 1");
        Do("click " + wrong);
        Assert.Equal(1, Count("♪ bad"));
        Do("click " + cards.Single(c => Shows(c) == asked()));
        Assert.Equal(1, Count("♪ good"));
        Do("wait 1");

        Assert.Null(GameObject.Find("card1"));
        Assert.NotNull(GameObject.Find("path1(Clone)"));
    }

    [Fact]
    public void Path_levels_fail_on_a_rock_come_back_fresh_and_pass_with_every_starfish()
    {
        answerCard();
        Assert.Equal(asked(), Shows("animal"));
        Do("drag handle2 0 2");
        Do("click restart");
        // Restart resets the handle to y 0, undoing the drag to 2.
        Assert.Equal(0f, GameObject.Find("handle2").transform.position.y);

        // With the handle at -3 the run hits a rock. The level restarts with the animal present
        // and the handle back at 0.
        playPath(-3);
        Assert.Equal(1, Count("Hit obstacle"));
        Assert.NotNull(GameObject.Find("animal"));
        Assert.Equal(0f, GameObject.Find("handle2").transform.position.y);
        playPath(-3);
        Assert.Equal(2, Count("level finish bad"));
        // The straight path misses the starfish; stop is still shown until the retry comes.
        Do("click play");
        Do("wait 8.5");
        Do("click stop");
        Assert.Equal(3, Count("level finish bad"));
        Do("wait 1");

        // A handle at 3 bends the path through the starfish, which the straight path misses.
        Do("drag handle2 0 3");
        Do("click play");
        Do("wait 2");
        Do("click stop");
        Vector3 stoppedAt = GameObject.Find("animal").transform.position;
        Do("wait 1");
        // After stop the animal stays where it is, and play continues the run from there.
        Assert.Equal(stoppedAt, GameObject.Find("animal").transform.position);
        Do("click play");
        Do("wait 7");
        Assert.Equal(1, Count("Collected starfish"));
        Assert.Equal(1, Count("level finish good"));

        answerCard();
        playPath(-3);

        Assert.True(ended);
        // The card answers and path attempts add up to 20 answers, and the wrong card is the only
        // bad answer.
        Assert.Equal(20, StarCounter.answers);
        Assert.Equal(1, StarCounter.badAnswers);
    }
}
