/*
 * Builds the magic lamp scene. Two level objects each hold ten items in a 5 by 2 grid: level one
 * has frame sequences, and level two has kind sequences that can be tinted with _2dxFX_Color. It
 * also adds a monkey face sequence, check and replay buttons, smoke and bag objects, three
 * prefabs, a camera and the clips, including number clips from 2 to 10.
 */
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The lamp game's scene: ten items a level, the monkey, check and replay buttons, smoke, bag,
/// the circle and effect prefabs, and the clips.
/// </summary>
public static class MagicLampScene
{
    /// <summary>
    /// These names serve only as clip names, for lvl1S and lvl2S.
    /// </summary>
    private static readonly string[] lvl1Kinds = { "lamp", "cup", "coin", "jewel" };
    private static readonly string[] lvl2Kinds = { "vase", "bottle", "pot" };
    /// <summary>
    /// The colour clips in colorS follow this order.
    /// </summary>
    public static readonly string[] colors = { "brown", "red", "pink", "yellow", "blue", "green" };

    public static void Build()
    {
        MagicLamp game = Host.obj("MagicLamp", null, 0, 0).AddComponent<MagicLamp>();
        game.levels = new[] { Host.obj("level1", null, 0, 0), Host.obj("level2", null, 0, 0) };
        // Frames 0 to 2 are the first three kinds; frames 3 to 8 together are the fourth.
        string[] frames = { "lamp", "cup", "coin", "jewel1", "jewel2", "jewel3", "jewel4", "jewel5", "jewel6" };
        for (int i = 0; i < 10; i++)
        {
            // x = i % 5 * 2 - 4 runs from -4 to 4, and y = i / 5 * 2 - 1 is -1 for the first five
            // items and 1 for the rest; i = 7 gives (0, 1).
            game.lvl1Objects[i] = Host.sequence("item" + (i + 1), game.levels[0], i % 5 * 2 - 4, i / 5 * 2 - 1, frames).gameObject;
            ObjectSequence thing = Host.sequence("thing" + (i + 1), game.levels[1], i % 5 * 2 - 4, i / 5 * 2 - 1, lvl2Kinds);
            foreach (GameObject kind in thing.children)
            {
                // Each second-level kind gets a _2dxFX_Color, which look also prints.
                kind.AddComponent<_2dxFX_Color>();
            }
            game.lvl2Objects[i] = thing.gameObject;
        }
        // The monkey's faces are its three children: plain, happy and sad.
        game.monkeyHead = Host.sequence("monkey", null, 0, 4, new[] { "plain", "happy", "sad" }).gameObject;
        game.checkBtn = Host.obj("check", null, 5, -4);
        game.soundReplayBtn = Host.obj("replay", null, -5, -4);
        game.smoke = Host.obj("smoke", null, 0, 0);
        game.bagPos = Host.obj("bag", null, 6, 0);
        game.circle = Host.prefab("circle");
        game.clickEffect = Host.prefab("clickEffect");
        game.starsEffect = Host.prefab("stars");
        Host.obj("camera", null, 0, 0).AddComponent<Camera>();

        game.bg = Host.clip("bg", 30);
        game.goodFX = Host.clip("good", 1);
        game.badFX = Host.clip("bad", 0.5f);
        game.clickFX = Host.clip("click", 0.1f);
        // Nine clips, for 2 to 10, stored at n - 2; "nr5" goes to index 3.
        for (int n = 2; n <= 10; n++)
        {
            game.nrS[n - 2] = Host.clip("nr" + n, 0.6f);
        }
        game.colorS = Host.clips(colors, 0.6f);
        game.lvl1S = Host.clips(lvl1Kinds, 0.8f);
        game.lvl2S = Host.clips(lvl2Kinds, 0.8f);
    }
}
