using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: it does the part of the engine that the stand-in leaves out. It builds the
/// scenes (Scenes), plays the animator controller's part after each frame, and feeds typed keys to
/// the game one line a frame.
/// </summary>
public static class Host
{
    public const float FrameTime = 0.05f;
    /// <summary>
    /// How long the Attack1, Projectile and Hurt clips last.
    /// </summary>
    public const float ClipTime = 0.3f;
    public static bool Quit;
    public static int Frame;

    private static readonly string[] Clips = { "Attack1", "Projectile", "Hurt" };
    private static readonly Dictionary<Animator, (string state, float time)> _played = new Dictionary<Animator, (string, float)>();

    static Host()
    {
        Engine.BuildScene = Scenes.Build;
        Application.quitting += () => Quit = true;
    }

    /// <summary>
    /// Plays MianMenu, or the scene named, until the input ends or the game quits.
    /// </summary>
    public static void Main(string[] args)
    {
        Engine.Load(args.Length > 0 ? args[0] : "MianMenu");
        string line;
        while (!Quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// One line: the names of the keys held, "click X Y" or "press NAME", after an optional count
    /// of frames to repeat it for.
    /// </summary>
    public static void Play(string line)
    {
        List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        if (words.Count > 0 && int.TryParse(words[0], out int count))
        {
            frames = count;
            words.RemoveAt(0);
        }
        string command = words.FirstOrDefault();
        Vector2? click = null;
        List<KeyCode> keys = new List<KeyCode>();
        if (command == "click")
        {
            click = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        }
        else if (command != "press")
        {
            foreach (string word in words)
            {
                if (Enum.TryParse(word, true, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("unknown key: " + word);
                }
            }
        }

        for (int i = 0; i < frames && !Quit; i++)
        {
            if (command == "press")
            {
                GameObject.Find(words[1])?.GetComponent<Button>()?.onClick.Invoke();
            }
            Engine.Step(FrameTime, keys, click);
            Frame++;
            Animate();
        }
    }

    /// <summary>
    /// The animator controller's part, after each frame: Fall gives FALL; Hurt plays Hurt; a clip
    /// plays to its end, but the fighter's next action cuts Hurt short; Block held gives Block;
    /// Attack plays Attack1 (events Attack01 as it starts, NotAttack01 as it ends); Projectile
    /// plays Projectile (event FireLaserEyes); else Walk while Speed is above 0, or Idle.
    /// </summary>
    private static void Animate()
    {
        foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
        {
            _played.TryGetValue(a, out (string state, float time) played);
            int hash = a.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (played.state == null || hash != Animator.StringToHash(played.state))
            {
                // A script played a state (FALL) or the animator is new.
                Leave(a, played.state);
                played = (Scenes.StateNames.FirstOrDefault(s => Animator.StringToHash(s) == hash) ?? "Idle", 0);
            }
            else if (played.time == 0 && played.state == "Attack1")
            {
                a.gameObject.SendMessage("Attack01");
            }
            else if (played.time == 0 && played.state == "Projectile")
            {
                a.gameObject.SendMessage("FireLaserEyes");
            }
            played.time += FrameTime;

            bool playing = Clips.Contains(played.state) && played.time < ClipTime;
            string next = a.GetBool("Fall") ? "FALL" : a.GetBool("Hurt") ? "Hurt" : playing && played.state != "Hurt" ? played.state
                : a.GetBool("Block") ? "Block" : a.GetBool("Attack") ? "Attack1" : a.GetBool("Projectile") ? "Projectile"
                : playing ? played.state : a.GetFloat("Speed") > 0 ? "Walk" : "Idle";
            if (next != played.state || (!playing && Clips.Contains(next)))
            {
                Leave(a, played.state);
                played = (next, 0);
                a.Play(next);
            }
            _played[a] = played;
        }
    }

    private static void Leave(Animator a, string state)
    {
        if (state == "Attack1")
        {
            a.gameObject.SendMessage("NotAttack01");
        }
    }

    public static string State(PlayerController pc)
    {
        _played.TryGetValue(((GameObject)Scenes.Get(pc, "_player")).GetComponent<Animator>(), out (string state, float time) played);
        return played.state ?? "Idle";
    }

    /// <summary>
    /// The frame, the scene, the camera's x, what the GUI drew, each fighter, each projectile and
    /// each other body.
    /// </summary>
    public static string Status()
    {
        StringBuilder status = new StringBuilder("frame " + Frame + " | " + Scenes.Current);
        GameObject cam = GameObject.Find("Camera");
        if (cam != null)
        {
            status.Append(" | camera x " + cam.transform.position.x.ToString("F2", CultureInfo.InvariantCulture));
        }
        foreach (string drawn in GUI.Drawn)
        {
            status.Append("\n  gui " + drawn);
        }
        foreach (PlayerController pc in Scenes.Fighters)
        {
            status.Append("\n  " + pc.name + (pc == null ? " gone"
                : " " + pc.transform.position + " hp " + Scenes.Get(pc, "_hp") + " " + State(pc)
                    + (pc.FacingRight ? " facing right" : " facing left") + (pc.enabled ? "" : " waiting")));
        }
        foreach (Projectile p in UnityEngine.Object.FindObjectsOfType<Projectile>())
        {
            status.Append("\n  " + p.name + " " + p.transform.position);
        }
        foreach (Rigidbody rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(rb => rb.GetComponent<PlayerController>() == null))
        {
            status.Append("\n  " + rb.name + " " + rb.position + (rb.velocity.sqrMagnitude > 0 ? " moving" : " still"));
        }
        return status.ToString();
    }
}
