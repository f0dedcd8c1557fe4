/*
 * Builds the fishies scene. It adds a camera with EDUCam and a FishiesLevelManager that gets a
 * level-type order, two path levels made into prefabs, play, stop and restart buttons, and clips.
 * It then builds the BooringLevel object with four animal card sequences, hides it, and hands it
 * to the manager.
 */
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The fishies scene: card levels on one BooringLevel object, and two path-level prefabs, each
/// with its animal, a path through three drag handles, a starfish and a rock.
/// </summary>
public static class FishiesScene
{
    private static readonly string[] animals = { "fish", "crab", "turtle", "octopus" };

    public static void Build()
    {
        Host.obj("camera", null, 0, 0).AddComponent<Camera>().gameObject.AddComponent<EDUCam>();
        FishiesLevelManager manager = Host.obj("fishies", null, 0, 0).AddComponent<FishiesLevelManager>();
        // The four types alternate, BOORING then FUN. Only the two path prefabs go into levels;
        // the card level is set apart as booringLevel.
        manager.types = new[] { FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN, FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN };
        // The starY values 3 and -3 mirror the layout: path1 has the starfish above and the rock
        // below, and path2 swaps them.
        manager.levels = new[] { pathLevel("path1", 3), pathLevel("path2", -3) };
        manager.playButton = Host.obj("play", null, -5, -4);
        manager.stopButton = Host.obj("stop", null, -4, -4);
        manager.restartButton = Host.obj("restart", null, -3, -4);
        manager.bg = Host.clip("bg", 30);
        manager.goodFX = Host.clip("good", 1.2f);
        manager.badFX = Host.clip("bad", 0.5f);

        GameObject cards = Host.obj("cards", null, 0, 0);
        BooringLevel booring = cards.AddComponent<BooringLevel>();
        booring.cards = new ObjectSequence[4];
        for (int k = 0; k < 4; k++)
        {
            // Cards sit at k * 3 - 4.5, giving x = -4.5, -1.5, 1.5 and 4.5, centred on 0. Each
            // card is a sequence of the four animals.
            booring.cards[k] = Host.sequence("card" + (k + 1), cards, k * 3 - 4.5f, 0, animals);
        }
        booring.replayBtn = Host.obj("replay", cards, 0, -3);
        booring.animalS = Host.clips(animals, 0.8f);
        booring.goodFX = Host.clip("good", 1.2f);
        booring.badFX = Host.clip("bad", 0.5f);
        // The card level is left inactive, so it stays hidden at the start; the manager holds the
        // only reference to it.
        cards.SetActive(false);
        manager.booringLevel = booring;
    }

    /// <summary>
    /// The straight path from the start through the handles misses both the starfish and the rock.
    /// </summary>
    private static LineDragger pathLevel(string name, float starY)
    {
        GameObject level = Host.obj(name, null, 0, 0);
        LineDragger dragger = level.AddComponent<LineDragger>();
        dragger.animal = Host.sequence("animal", level, -6, 0, animals);
        // Each animal kind in the sequence gets its own Animator.
        foreach (GameObject kind in dragger.animal.children)
        {
            kind.AddComponent<Animator>();
        }
        // The animal gets a 1 by 1 trigger box, the same size as the starfish and rock boxes.
        Host.box<BoxCollider2D>(dragger.animal.gameObject, 1, 1, true);
        level.AddComponent<LineRenderer>();
        dragger.creator = level.AddComponent<PathCreator>();
        dragger.creator.startObject = Host.obj("start", level, -6, 0).transform;
        dragger.creator.IntermediateObject = new Transform[3];
        // The start is at (-6, 0) and the handles are at x -3, 0 and 6, all at y 0. The straight
        // path therefore runs along y 0, while the starfish and rock sit at (0, 3) and (0, -3).
        // Their 1 by 1 boxes reach only to 2.5 and -2.5, so the path passes clear of both.
        float[] handleX = { -3, 0, 6 };
        for (int i = 0; i < 3; i++)
        {
            GameObject handle = Host.obj("handle" + (i + 1), level, handleX[i], 0);
            handle.AddComponent<SpriteRenderer>();
            dragger.creator.IntermediateObject[i] = handle.transform;
        }
        dragger.starfish = new[] { Host.box<BoxCollider2D>(Host.obj("starfish", level, 0, starY), 1, 1, true).gameObject };
        dragger.obstacles = new[] { Host.box<BoxCollider2D>(Host.obj("rock", level, 0, -starY), 1, 1, true).gameObject };
        // The cloud's particle system runs for 0.5 seconds. Its ParticleSystemCleaner destroys the
        // object once the system has stopped, so each cloud removes itself.
        GameObject cloud = Host.prefab("cloud");
        cloud.AddComponent<ParticleSystem>().duration = 0.5f;
        dragger.badEffectprefab = cloud.AddComponent<ParticleSystemCleaner>();
        dragger.goodFX = Host.clip("good", 1.2f);
        dragger.badFX = Host.clip("bad", 0.5f);
        // The whole level, with its animal, handles, starfish and rock, is registered as one
        // prefab.
        Engine.MakePrefab(level);
        return dragger;
    }
}
