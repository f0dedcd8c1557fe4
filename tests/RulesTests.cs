/*
 * Unit tests for Randomizer rules and SoundManager that run without the game host. The randomizer
 * tests draw values in blocks and check coverage, repeats and getLastBlock. The sound tests
 * redirect the console, load the "sounds" scene, make half-second VOICE clips and step the engine
 * one frame at a time. Each playing clip shows up as a "♪ name" line in the captured output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using Xunit;

public class RandomizerTests
{
    [Fact]
    public void Default_rule_gives_every_value_once_before_any_repeats_and_remembers_the_last()
    {
        Randomizer random = new Randomizer(1, 7);
        for (int block = 0; block < 20; block++)
        {
            List<int> drawn = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                drawn.Add(random.getRandom());
                Assert.Equal(drawn.Last(), random.randomRule.getLastBlock());
            }
            // Each block of seven draws sorts to 1..7, so the upper bound 7 is included and no
            // value repeats inside a block.
            Assert.Equal(Enumerable.Range(1, 7), drawn.OrderBy(v => v));
        }
    }

    [Fact]
    public void A_new_block_each_draw_may_repeat()
    {
        Randomizer random = new Randomizer(1, 3);
        int[] drawn = Enumerable.Range(0, 60).Select(i => random.getRandom(true)).ToArray();
        Assert.All(drawn, v => Assert.InRange(v, 1, 3));
        // If each draw were uniform over 1..3, a group of three would be all distinct with chance
        // 6/27 = 2/9. All 20 groups would then be distinct with chance (2/9)^20, so this check
        // almost never fails by chance.
        Assert.Contains(Enumerable.Range(0, 20), b => drawn.Skip(b * 3).Take(3).Distinct().Count() < 3);
    }

    [Fact]
    public void SemiRandom_never_gives_a_value_twice_in_a_row()
    {
        Randomizer random = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2);
        int[] drawn = Enumerable.Range(0, 300).Select(i => random.getRandom()).ToArray();
        // With the bounds 0 and 2, all three values appear over 300 draws.
        Assert.Equal(new[] { 0, 1, 2 }, drawn.Distinct().OrderBy(v => v));
        Assert.All(Enumerable.Range(1, 299), i => Assert.NotEqual(drawn[i - 1], drawn[i]));
        Assert.Equal(drawn.Last(), random.randomRule.getLastBlock());
    }
}

public class SoundManagerTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly SoundManager manager;

    public SoundManagerTests()
    {
        // Playing clips print their "♪" lines through Console, so the captured writer records what
        // played.
        Console.SetOut(output);
        Engine.Load("sounds", () => { });
        SoundManager.reset();
        manager = SoundManager.getInstance();
    }

    private void wait(float seconds)
    {
        // Steps whole frames until the time passed reaches the given seconds, so the time waited
        // can be up to one frame longer.
        for (float t = 0; t < seconds; t += Engine.frameTime)
        {
            Engine.Step();
        }
    }

    private List<SoundClip> voice(params string[] names)
    {
        // 22050 samples at 44100 Hz make each clip 0.5 seconds long.
        return manager.addSounds(names.Select(n => AudioClip.Create(n, 22050, 1, 44100, false)).ToArray(), "VOICE");
    }

    [Fact]
    public void Playlist_plays_its_clips_in_order_and_Stop_ends_it()
    {
        manager.createPlaylist(voice("one", "two", "three")).Play();
        // Play prints the first clip at once, before any frame is stepped.
        Assert.Equal("♪ one" + Environment.NewLine, output.ToString());
        wait(0.6f);
        // "one" ends at 0.5 seconds, so by 0.6 seconds "two" has started.
        Assert.EndsWith("♪ one" + Environment.NewLine + "♪ two" + Environment.NewLine, output.ToString());
        wait(0.6f);
        Assert.EndsWith("♪ three" + Environment.NewLine, output.ToString());

        SoundPlaylist stopped = manager.createPlaylist(voice("four", "five"));
        stopped.Play();
        // Stop is called before any frame is stepped, so "five" is never printed.
        stopped.Stop();
        Assert.False(manager.IsPlaying(manager.getLayerByName("VOICE").getSoundByName("four")));
        wait(1);
        Assert.DoesNotContain("five", output.ToString());
    }

    [Fact]
    public void A_sound_plays_for_its_length()
    {
        SoundClip clip = voice("word")[0];
        manager.Play(clip);
        wait(0.4f);
        // At 0.4 seconds the 0.5-second clip is still playing, and at 0.6 seconds it has ended.
        Assert.True(manager.IsPlaying(clip));
        wait(0.2f);
        Assert.False(manager.IsPlaying(clip));
    }
}
