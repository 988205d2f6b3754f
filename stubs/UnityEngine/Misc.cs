// A plain stand-in for the Unity engine's API: logging, the application, the screen, the immediate
// GUI, layers and coroutine waits, written from the game's calls; it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// The host ends.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    /// <summary>
    /// What was drawn this frame is kept in Drawn for the host to print.
    /// </summary>
    public static class GUI
    {
        public static readonly List<string> Drawn = new List<string>();
        internal static Vector2? _click;

        /// <summary>
        /// True in the frame the host clicks inside it.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Drawn.Add("button " + text + " " + position);
            return _click.HasValue && position.Contains(_click.Value);
        }

        public static string TextField(Rect position, string text)
        {
            Drawn.Add("text " + text);
            return text;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// The layer names by number; the host adds its own.
        /// </summary>
        public static readonly List<string> Names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            return Names.IndexOf(layerName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour _owner;
        internal System.Collections.IEnumerator _routine;
        internal double _resumeAt;
        internal int _frame;
    }
}
