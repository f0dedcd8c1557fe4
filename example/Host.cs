/*
 * Runs a game in the console. Main checks that the single argument names a scene, has Engine.Load
 * build it with that scene's Build method, then reads commands line by line. Commands drive the
 * game by setting Input fields, sending mouse messages straight to objects and stepping the Engine
 * one frame at a time. Every command that advances time goes through step, which ends the run once
 * the scene becomes StarsView. The internal helpers at the end build objects, sequences,
 * colliders, prefabs and silent clips for the scene classes.
 */
using System;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The console host: builds a game's scene from the real classes, with blank placeholder art and
/// silent placeholder clips, then plays it from typed commands.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each key is both the command-line argument and the name given to Engine.Load.
    /// </summary>
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        { "MagicLamp", MagicLampScene.Build },
        { "DwarfGame", DwarfGameScene.Build },
        { "FishiesLevelManager", FishiesScene.Build },
        { "JepuRuning", JepuScene.Build },
    };

    public static void Main(string[] args)
    {
        // Anything other than exactly one known name prints the usage line, with the keys joined
        // by "|".
        if (args.Length != 1 || !scenes.ContainsKey(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- " + string.Join("|", scenes.Keys));
            return;
        }
        Start(args[0]);
        string line;
        // The empty loop ends at end of input, when ReadLine gives null, or when Run returns
        // false.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    public static void Start(string game)
    {
        Engine.Load(game, scenes[game]);
    }

    /// <summary>
    /// Runs one command; false on quit or once the game has ended.
    /// </summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored: "  click   replay" gives
        // ["click", "replay"].
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // The target is looked up for every command but used only by click and drag; it is null
        // when no active object has that name.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            case "quit":
                return false;
            case "look":
                look();
                return true;
            // "key" presses space whatever word follows it, then runs one frame.
            case "key":
                Input.spaceDown = true;
                return step();
            case "wait":
                // Frames run until their total time reaches the given seconds. The 0.001 margin
                // stops float rounding from adding a frame: with a frame time of 0.25, "wait 1"
                // runs four frames, at t = 0, 0.25, 0.5 and 0.75.
                for (float t = 0; t < float.Parse(words[1]) - 0.001f; t += Engine.frameTime)
                {
                    if (!step())
                    {
                        return false;
                    }
                }
                return true;
            case "click":
            case "drag":
                // A missing or inactive target prints a message and keeps the session going.
                if (target == null)
                {
                    Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "?"));
                    return true;
                }
                return words[0] == "click" ? click(target) : drag(target, float.Parse(words[2]), float.Parse(words[3]));
        }
        // Any unknown command falls out of the switch and prints this help.
        Console.WriteLine("commands: click NAME, drag NAME X Y, key space, wait SECONDS, look, quit");
        return true;
    }

    private static bool click(GameObject target)
    {
        // The pointer is moved over the target first, so scripts that read Input.mousePosition see
        // it there. The press and the release then happen in two separate frames.
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        Input.buttonsDown[0] = true;
        // SendMessage reaches only the components on the target itself, such as a
        // GenericMouseEvent, which raises DOWN.
        target.SendMessage("OnMouseDown");
        if (!step())
        {
            return false;
        }
        Input.buttonsUp[0] = true;
        target.SendMessage("OnMouseUp");
        // OnMouseUpAsButton follows OnMouseUp, so GenericMouseEvent raises UP and then CLICK.
        target.SendMessage("OnMouseUpAsButton");
        return step();
    }

    private static bool drag(GameObject target, float x, float y)
    {
        Vector3 from = Camera.main.WorldToScreenPoint(target.transform.position);
        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.mousePosition = from;
        Input.buttonsDown[0] = true;
        target.SendMessage("OnMouseDown");
        // The drag lasts ten frames. The pointer moves after each step, so the first frame sees
        // the start point and the release frame sees the end point; at i = 5 the pointer is
        // halfway.
        for (int i = 1; i <= 10; i++)
        {
            if (!step())
            {
                return false;
            }
            Input.mousePosition = from + (to - from) * (i / 10f);
        }
        Input.buttonsUp[0] = true;
        target.SendMessage("OnMouseUp");
        return step();
    }

    /// <summary>
    /// Returns false once a frame has switched the scene to StarsView. The false travels back
    /// through click, drag, wait or key and ends Main's loop.
    /// </summary>
    private static bool step()
    {
        Engine.Step();
        if (Engine.sceneName != "StarsView")
        {
            return true;
        }
        Console.WriteLine("StarsView: " + StarCounter.answers + " answers, " + StarCounter.badAnswers + " bad");
        return false;
    }

    private static void look()
    {
        // Prints one line for each active object, giving its path from the root, its position, its
        // scale when that is not 1, and its sprite colour.
        foreach (GameObject g in Engine.objects)
        {
            // A sequence's shown child is told on the sequence's own line.
            if (!g.activeInHierarchy || g.transform.parent != null && g.transform.parent.GetComponent<ObjectSequence>() != null)
            {
                continue;
            }
            string path = g.name;
            // The path is built by walking up the parents, for example "level1/item3".
            for (Transform p = g.transform.parent; p != null; p = p.parent)
            {
                path = p.name + "/" + path;
            }
            string line = path + " " + g.transform.position;
            if (g.transform.localScale.x != 1)
            {
                line += " scale " + g.transform.localScale.x;
            }
            if (g.GetComponent<SpriteRenderer>() != null)
            {
                line += " " + g.GetComponent<SpriteRenderer>().color;
            }
            if (g.GetComponent<ObjectSequence>() != null)
            {
                GameObject shown = g.GetComponent<ObjectSequence>().CurrentChild;
                // A sequence line names its shown child and adds that child's _2dxFX_Color colour
                // when it has one.
                line += " shows " + shown.name + (shown.GetComponent<_2dxFX_Color>() != null ? " " + shown.GetComponent<_2dxFX_Color>()._Color : "");
            }
            Console.WriteLine(line);
        }
    }

    // Scene-building helpers shared by the game scenes.

    internal static GameObject obj(string name, GameObject parent, float x, float y)
    {
        GameObject g = new GameObject(name);
        // The position is set after parenting, so x and y are world coordinates and not offsets
        // from the parent. That is why sequence passes the parent's own x and y to its children.
        g.transform.SetParent(parent == null ? null : parent.transform);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// An ObjectSequence whose children have the given names.
    /// </summary>
    internal static ObjectSequence sequence(string name, GameObject parent, float x, float y, string[] children)
    {
        GameObject g = obj(name, parent, x, y);
        foreach (string child in children)
        {
            obj(child, g, x, y);
        }
        // The ObjectSequence component is added only after its children exist.
        return g.AddComponent<ObjectSequence>();
    }

    /// <summary>
    /// A silent placeholder clip of that many seconds.
    /// </summary>
    internal static AudioClip clip(string name, float seconds)
    {
        // Mono at 44100 samples a second, so 0.5 seconds gives 22050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    internal static AudioClip[] clips(string[] names, float seconds)
    {
        return Array.ConvertAll(names, n => clip(n, seconds));
    }

    internal static T box<T>(GameObject g, float width, float height, bool trigger) where T : Collider2D, new()
    {
        // Adds the collider, sizes it width by height and sets whether it is a trigger.
        T c = g.AddComponent<T>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    internal static GameObject prefab(string name)
    {
        // A prefab starts as a root object at the origin and is then registered with the Engine.
        GameObject g = obj(name, null, 0, 0);
        Engine.MakePrefab(g);
        return g;
    }
}
