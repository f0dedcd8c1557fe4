/*
 * Plays the runner game by reading the runner's transform. The first test checks the start
 * position, the camera following 5 units ahead, the progress bar and the removal of the first
 * spike with a poof. It also checks that a jump needs the runner on the ground and that a fall
 * restarts near the start. The second test presses space only inside two fixed x windows, answers
 * six egg card questions and waits for the run to end in stars.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class JepuRuningTests : Player
{
    public JepuRuningTests() : base("JepuRuning")
    {
    }

    private Transform jepu
    {
        get { return GameObject.Find("jepu").transform; }
    }

    [Fact]
    public void Runner_runs_jumps_once_until_it_lands_and_comes_back_after_a_fall()
    {
        Do("wait 1");
        Assert.InRange(jepu.position.x, 4, 6);
        Assert.Equal(jepu.position.x + 5, Camera.main.transform.position.x, 3);
        // The bar shows the share of a 264.4-unit run, so x = 5 gives 5 / 264.4 * 100 ≈ 1.89
        // percent.
        Assert.Equal(jepu.position.x / 264.4f * 100f, Find<ScalingBar>("bar").precentage, 3);
        Do("wait 1");
        Assert.Null(GameObject.Find("sunike1"));
        Assert.NotNull(GameObject.Find("poof(Clone)"));

        Do("key space");
        Do("wait 0.3");
        Assert.True(jepu.position.y > -3);
        // Space pressed in the air is ignored, so only one "jump" line is printed.
        Do("key space");
        Assert.Equal(1, Count("jump"));
        Do("wait 1.5");
        // After landing, the runner rests at this height, and space works again.
        Assert.Equal(-3.208706f, jepu.position.y, 3);
        Do("key space");
        Assert.Equal(2, Count("jump"));

        Do("wait 4");
        Assert.Equal(1, Count("♪ fall"));
        Assert.Equal(1, Count("restart"));
        Assert.InRange(jepu.position.x, 0, 10);
    }

    [Fact]
    public void Egg_questions_stop_the_runner_until_the_right_card_and_the_run_ends_in_stars()
    {
        Do("wait 14");
        Assert.Equal(2, Count("♪ fall"));
        JepuRuning game = Find<JepuRuning>("JepuRuning");
        for (int egg = 1; egg <= 6; egg++)
        {
            // The game stops the runner at each egg. Until then the loop steps 0.02 seconds at a
            // time and presses space only while x lies in one of the two windows.
            while (!game.stopped)
            {
                float x = jepu.position.x;
                Do(x > 22.4f && x < 23 || x > 122.4f && x < 123 ? "key space" : "wait 0.02");
            }
            Do("wait 2");
            string item = Heard().Last();
            Do("click replay");
            // Replay repeats the last clip, so the item heard does not change.
            Assert.Equal(item, Heard().Last());
            string[] group = Enumerable.Range(1, 3).Select(k => "egg" + egg + "card" + k).ToArray();
            if (egg == 1)
            {
                string wrong = group.First(card => Shows(card) != item);
                Do("click " + wrong);
                Do("click " + wrong);
                Assert.Equal(1, Count("♪ bad"));
                Assert.True(game.stopped);
            }
            Do("click " + group.First(card => Shows(card) == item));
            Do("wait 1.1");
            Assert.False(game.stopped);
            // A right card shrinks the egg to scale 0 and lets the runner go on.
            Assert.Equal(0f, GameObject.Find("Eggs" + egg).transform.localScale.x);
        }
        Do("wait 30");

        Assert.True(ended);
        Assert.Equal(17, StarCounter.answers);
        Assert.Equal(2, StarCounter.badAnswers);
    }
}
