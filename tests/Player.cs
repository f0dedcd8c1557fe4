using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a game through the console host's own scene and commands, reading what it prints.
/// </summary>
public abstract class Player
{
    private readonly StringWriter output = new StringWriter();
    protected bool ended;

    protected Player(string game)
    {
        Console.SetOut(output);
        Host.Start(game);
    }

    protected string Log
    {
        get { return output.ToString(); }
    }

    protected void Do(string command)
    {
        Assert.False(ended, "the game ended before: " + command);
        ended = !Host.Run(command);
    }

    /// <summary>
    /// The clips heard so far, in order.
    /// </summary>
    protected string[] Heard()
    {
        return Lines().Where(l => l.StartsWith("♪ ")).Select(l => l.Substring(2)).ToArray();
    }

    protected string[] Lines()
    {
        return Log.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }

    protected int Count(string line)
    {
        return Lines().Count(l => l == line);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The name of the child the named sequence shows.
    /// </summary>
    protected static string Shows(string name)
    {
        return Find<EduUtils.Visual.ObjectSequence>(name).CurrentChild.name;
    }
}
