/*
 * Plays the magic lamp game. asked() reads the question from the heard clips: an "nr" clip holding
 * the count, then the kind, then in level 2 the colour. It returns the items on screen that fit.
 * answerRight() clicks the first count of those items and presses check. The tests play four
 * rounds of level 1, then five rounds of level 2 after a wrong answer, and check the totals that
 * end in the stars scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class MagicLampTests : Player
{
    public MagicLampTests() : base("MagicLamp")
    {
    }

    /// <summary>
    /// The items that fit the question last heard: the number, then the kind, then in level 2 the colour.
    /// </summary>
    private List<string> asked(int level, out int number)
    {
        string[] heard = Heard();
        int at = Array.FindLastIndex(heard, h => h.StartsWith("nr"));
        // The number follows the "nr" prefix, so a clip named "nr3" gives 3.
        number = int.Parse(heard[at].Substring(2));
        string kind = heard[at + 1];
        // A colour name's index in the scene's list selects the colour at the same index in
        // allColors. Level 1 has no colour, and the default value is never read there.
        Color color = level == 2 ? Find<MagicLamp>("MagicLamp").allColors[Array.IndexOf(MagicLampScene.colors, heard[at + 2])] : default(Color);
        string prefix = level == 1 ? "item" : "thing";
        // In level 1 a shown child fits when its name starts with the kind. In level 2 its name
        // must equal the kind, and its tint must equal the asked colour exactly.
        return Enumerable.Range(1, 10).Select(i => prefix + i).Where(name => level == 1
            ? Shows(name).StartsWith(kind)
            : Shows(name) == kind && Find<EduUtils.Visual.ObjectSequence>(name).CurrentChild.GetComponent<_2dxFX_Color>()._Color == color).ToList();
    }

    private void answerRight(int level)
    {
        int number;
        foreach (string name in asked(level, out number).Take(number))
        {
            Do("click " + name);
        }
        Do("click check");
    }

    private void playLevel1()
    {
        Do("wait 3");
        for (int round = 0; round < 4; round++)
        {
            answerRight(1);
            // The last level 1 round waits 5 seconds instead of 3, so the level change has
            // finished before level 2 starts.
            Do("wait " + (round < 3 ? 3 : 5));
        }
    }

    [Fact]
    public void Level1_four_right_rounds_open_level2()
    {
        Do("wait 3");
        Do("click item1");
        Assert.NotNull(GameObject.Find("circle(Clone)"));
        Do("click item1");
        Assert.Null(GameObject.Find("circle(Clone)"));
        Do("click replay");
        Do("wait 2");
        Assert.StartsWith("nr", Heard()[Heard().Length - 2]);

        playLevel1();

        Assert.Equal(4, Count("ok"));
        Assert.Contains("next level", Lines());
        Assert.Null(GameObject.Find("item1"));
        Assert.NotNull(GameObject.Find("thing1"));
    }

    [Fact]
    public void Level2_five_right_rounds_end_in_stars_with_a_wrong_question_counted_once()
    {
        playLevel1();
        int number;
        // Except leaves the things that do not fit the question, and First takes one of them as
        // the wrong pick.
        string wrong = Enumerable.Range(1, 10).Select(i => "thing" + i).Except(asked(2, out number)).First();
        Do("click " + wrong);
        Do("click check");
        // A second check on the same wrong selection must not play "bad" again.
        Do("click check");
        Assert.Equal(1, Count("♪ bad"));
        Assert.Equal("sad", Shows("monkey"));
        Do("click " + wrong);
        Do("click " + wrong);
        Do("wait 1");
        Do("click check");
        Do("click " + wrong);
        Assert.Equal(2, Count("♪ bad"));

        for (int round = 0; round < 5; round++)
        {
            answerRight(2);
            Do("wait " + (round < 4 ? 3.5 : 2));
        }

        Assert.True(ended);
        Assert.Equal("StarsView", Engine.sceneName);
        Assert.Equal(9, StarCounter.answers);
        // "bad" was heard twice in level 2, but only one bad answer is counted.
        Assert.Equal(1, StarCounter.badAnswers);
    }
}
