/*
 * Wraps Host and Engine for the tests. Load clears Host.Quit before Engine.Load, and Play hands
 * each line to Host.Play in order. The lookups take the first fighter in Scenes.Fighters with that
 * name and throw when there is none.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the example host's scenes frame by frame, as a player would.
/// </summary>
static class Game
{
    public static void Load(string scene)
    {
        Host.Quit = false;
        Engine.Load(scene);
    }

    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Play(line);
        }
    }

    public static PlayerController Fighter(string name)
    {
        return Scenes.Fighters.First(f => f.name == name);
    }

    public static int Hp(string name)
    {
        return (int)Scenes.Get(Fighter(name), "_hp");
    }

    public static Vector3 At(string name)
    {
        return Fighter(name).transform.position;
    }

    public static string Logged(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The console is put back in finally, so a throwing play still leaves later output on the
        // real console.
        Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
