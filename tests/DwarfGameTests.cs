/*
 * Plays the dwarf game through the Player harness. asked() reads the last printed "ask for:"
 * question, matches its colour and element words against each of the seven dwarfs' element
 * colours, and returns the one dwarf that fits. answer() repeats that wait-and-click cycle for a
 * given number of questions. The first test checks that bad clicks are counted once, that replay
 * repeats the clip and that level 2 switches to two-part questions. The second test checks that
 * play ends in stars with the expected answer totals.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class DwarfGameTests : Player
{
    public DwarfGameTests() : base("DwarfGame")
    {
    }

    private static string[] dwarfs = Enumerable.Range(1, 7).Select(i => "dwarf" + i).ToArray();

    /// <summary>
    /// The dwarf that wears every colour of the question last asked ("ask for: red SHIRT and blue PANTS").
    /// </summary>
    private string asked()
    {
        string[] words = Lines().Last(l => l.StartsWith("ask for: ")).Substring(9).Split(' ');
        DwarfGame game = Find<DwarfGame>("DwarfGame");
        // Words come in groups of three, "colour TYPE and", so (Length + 1) / 3 counts the parts:
        // "red SHIRT" has 2 words and gives 1 part, and "red SHIRT and blue PANTS" has 5 words and
        // gives 2. Single throws unless exactly one dwarf fits.
        return dwarfs.Single(name => Enumerable.Range(0, (words.Length + 1) / 3).All(i =>
        {
            DwarfGame.DwarfColor c = game.predefColors.First(p => p.name == words[i * 3]);
            Dwarf.ElementType type = (Dwarf.ElementType)Enum.Parse(typeof(Dwarf.ElementType), words[i * 3 + 1]);
            // The predefined colour has no alpha of its own, so it is compared with alpha 1 and
            // needs an exact match on every channel.
            return Find<Dwarf>(name).elements[(int)type].color == new Color(c.red, c.green, c.blue, 1);
        }));
    }

    private void answer(int questions, float clickDelay)
    {
        for (int question = 0; question < questions; question++)
        {
            Do("wait " + clickDelay);
            Do("click " + asked());
            Do("wait 1");
        }
    }

    [Fact]
    public void Level1_seven_dwarfs_found_start_level2()
    {
        Do("wait 2.5");
        Do("click replay");
        // Replay must play the last clip again, so the last two heard clips are equal.
        Assert.Equal(Heard()[Heard().Length - 2], Heard().Last());
        string right = asked();
        string wrong = dwarfs.First(d => d != right);
        Do("click " + wrong);
        // A second click on the same wrong dwarf must not add a second "bad click!" line.
        Do("click " + wrong);
        Assert.Equal(1, Count("bad click!"));
        Do("click " + right);
        Assert.True(Find<Dwarf>(right).eyes.activeSelf);
        Do("wait 1");
        Do("wait 2.5");
        Do("click " + right);
        Assert.Equal(1, Count("bad click!"));
        Do("click " + asked());
        Do("wait 1");
        answer(5, 2.5f);

        Assert.Contains(" and ", Lines().Last(l => l.StartsWith("ask for: ")));
        Assert.False(Find<Dwarf>("dwarf1").eyes.activeSelf);
    }

    [Fact]
    public void Level2_seven_dwarfs_found_end_in_stars()
    {
        Do("wait 2.5");
        Do("click " + dwarfs.First(d => d != asked()));
        Do("click " + asked());
        Do("wait 1");
        answer(6, 2.5f);
        Do("wait 2.5");
        Assert.Equal("et", Heard()[Heard().Length - 2]);
        Do("wait 1.5");
        Do("click " + asked());
        Do("wait 1");
        answer(6, 4);

        Assert.True(ended);
        // These totals come from two whole levels with exactly one counted bad answer.
        Assert.Equal(42, StarCounter.answers);
        Assert.Equal(1, StarCounter.badAnswers);
    }
}
