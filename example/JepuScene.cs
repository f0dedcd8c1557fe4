/*
 * Builds the runner's scene around one JepuRuning component. The runner gets an Animator, a
 * Rigidbody2D, a collider and a JumpDetect that points back to the game. The ground is three boxes
 * with two gaps between them. Six egg sequences each get a tall trigger box, a JepuCollAndAnim and
 * three card sequences above them. A spike, five flags, a bar, a replay button, a camera, two
 * effect prefabs and the clips complete the scene.
 */
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The runner's scene, laid out to the numbers in JepuRuning: ground standing height -3.208706
/// with two gaps, six eggs at the jepuY heights, a spike, five flags, the finish past x 264.4.
/// </summary>
public static class JepuScene
{
    private static readonly string[] items = { "apple", "ball", "car", "dog", "egg", "fish", "hat", "kite", "lamp", "moon", "nut", "owl", "pig", "sun" };
    private static readonly float[] eggX = { 35, 70, 110, 140, 180, 230 };
    /// <summary>
    /// Left and right edges come in pairs: -5 to 24, 27 to 124 and 127 to 285. The gaps lie from 24
    /// to 27 and from 124 to 127.
    /// </summary>
    private static readonly float[] groundEdges = { -5, 24, 27, 124, 127, 285 };
    private static readonly float[] eggY = { -0.8821608f, -0.8821602f, -0.8821602f, -3.208706f, 0.4078398f, -3.208706f };
    private static readonly float[] flagX = { 0, 50, 100, 160, 210 };
    private static readonly string[] eggColors = { "white", "red", "orange", "yellow", "green", "blue", "purple", "pink" };

    public static void Build()
    {
        JepuRuning game = Host.obj("JepuRuning", null, 0, 0).AddComponent<JepuRuning>();
        GameObject jepu = Host.obj("jepu", null, 1, -3.208706f);
        game.jepu = jepu.AddComponent<Animator>();
        jepu.AddComponent<Rigidbody2D>();
        Host.box<PolygonCollider2D>(jepu, 1, 1, false);
        jepu.AddComponent<JumpDetect>().reference = game;
        game.jumpForce = 350;

        game.groundHolder = Host.obj("ground", null, 0, 0);
        for (int i = 0; i < groundEdges.Length; i += 2)
        {
            // Each part is centred between its edges; the first is centred at 9.5 and is 29 wide.
            // At y -4.208706 with height 1, its top is at -3.708706, just where the bottom of the
            // runner's 1 by 1 box sits when it stands at -3.208706.
            GameObject part = Host.obj("ground" + (i / 2 + 1), game.groundHolder, (groundEdges[i] + groundEdges[i + 1]) / 2, -4.208706f);
            Host.box<BoxCollider2D>(part, groundEdges[i + 1] - groundEdges[i], 1, false);
        }
        GameObject[][] groups = new GameObject[6][];
        for (int i = 0; i < 6; i++)
        {
            // The egg's box reaches down to a runner on the ground, whatever the egg's height.
            game.eggs[i] = Host.sequence("Eggs" + (i + 1), null, eggX[i], eggY[i], eggColors).gameObject;
            // The box is 10 tall and centred on the egg. The highest egg, at 0.4078398, reaches
            // down to about -4.59, below the runner's feet at -3.708706.
            Host.box<BoxCollider2D>(game.eggs[i], 1, 10, true);
            game.eggs[i].AddComponent<JepuCollAndAnim>().mainReference = game;
            groups[i] = new GameObject[3];
            for (int k = 0; k < 3; k++)
            {
                // The three cards sit 2 apart at height 2.5, centred on the egg; for the first egg
                // at 35 they are at 33, 35 and 37.
                groups[i][k] = Host.sequence("egg" + (i + 1) + "card" + (k + 1), null, eggX[i] - 2 + k * 2, 2.5f, items).gameObject;
            }
        }
        // The six groups go into six separate fields, in egg order.
        game.ansGr0 = groups[0];
        game.ansGr1 = groups[1];
        game.ansGr2 = groups[2];
        game.ansGr3 = groups[3];
        game.ansGr4 = groups[4];
        game.ansGr5 = groups[5];
        // The spike stands at x 8 at standing height, with the same trigger and JepuCollAndAnim
        // setup as the eggs.
        GameObject spike = Host.obj("sunike1", null, 8, -3.208706f);
        Host.box<BoxCollider2D>(spike, 1, 1, true);
        spike.AddComponent<JepuCollAndAnim>().mainReference = game;
        for (int f = 0; f < 5; f++)
        {
            game.flags[f] = Host.obj("flag" + (f + 1), null, flagX[f], -3.2f);
        }
        game.bar = Host.obj("bar", null, 0, 4.5f).AddComponent<ScalingBar>();
        game.soundReplay = Host.obj("replay", null, 0, -4.5f);
        // The camera starts at x 6, to the right of the runner at x 1.
        Host.obj("camera", null, 6, 0).AddComponent<Camera>();
        game.poofEffect = Host.prefab("poof");
        game.goodEffect = Host.prefab("sparkle");

        game.itemS = Host.clips(items, 0.8f);
        game.bg = Host.clip("bg", 30);
        game.goodFX = Host.clip("good", 1);
        game.badFX = Host.clip("bad", 0.5f);
        game.jumpFX = Host.clip("jump", 0.3f);
        game.fallFX = Host.clip("fall", 0.5f);
    }
}
