// Stand-in for the engine's helpers (Punk.Utils: input, easing, vectors), its hitbox (Punk.Masks)
// and its reading of the commands that take the place of a window (Punk.IO).
using System;
using System.Collections.Generic;
using System.Linq;
using SFML.Window;
using Punk.Graphics.SFML;
using Punk.Utils;

namespace Punk.Utils
{
    /// <summary>
    /// Keys and mouse buttons held, as the commands press and release them.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<object> held = new HashSet<object>();
        private static readonly HashSet<object> heldLastFrame = new HashSet<object>();
        private static readonly HashSet<object> pressed = new HashSet<object>();
        private static readonly Dictionary<string, Mouse.Button[]> defined = new Dictionary<string, Mouse.Button[]>();

        /// <summary>
        /// The pointer in window pixels.
        /// </summary>
        internal static float MouseX, MouseY;

        public static void Define(string name, params Mouse.Button[] buttons)
        {
            defined[name] = buttons;
        }

        public static bool Check(string name)
        {
            Mouse.Button[] buttons;
            return defined.TryGetValue(name, out buttons) && buttons.Any(b => held.Contains(b));
        }

        public static bool Check(Keyboard.Key key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True only in the first frame that the key is down.
        /// </summary>
        public static bool Pressed(Keyboard.Key key)
        {
            return pressed.Contains(key);
        }

        internal static void Hold(object keyOrButton, bool down)
        {
            if (down)
                held.Add(keyOrButton);
            else
                held.Remove(keyOrButton);
        }

        internal static void Update()
        {
            pressed.Clear();
            pressed.UnionWith(held.Except(heldLastFrame));
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Clear()
        {
            held.Clear();
            heldLastFrame.Clear();
            pressed.Clear();
            defined.Clear();
            MouseX = MouseY = 0;
        }
    }

    public static class Ease
    {
        public static float ElasticOut(float t)
        {
            return (float)(Math.Sin(-13 * Math.PI / 2 * (t + 1)) * Math.Pow(2, -10 * t) + 1);
        }

        public static float CubeOut(float t)
        {
            return 1 - (1 - t) * (1 - t) * (1 - t);
        }

        public static float BounceOut(float t)
        {
            if (t < 1 / 2.75f)
                return 7.5625f * t * t;
            if (t < 2 / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    public static class VectorHelper
    {
        /// <summary>
        /// The vector scaled to the length; a zero vector stays (0, 0).
        /// </summary>
        public static Vector2f Normalized(Vector2f vector, float length)
        {
            float current = (float)Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
            if (current == 0)
                return new Vector2f(0, 0);
            return new Vector2f(vector.X / current * length, vector.Y / current * length);
        }
    }
}

namespace Punk.Masks
{
    /// <summary>
    /// A box from (x - OriginX, y - OriginY) over its width and height; one of zero size never
    /// collides.
    /// </summary>
    public class Hitbox
    {
        public int Width, Height;
        public float OriginX, OriginY;

        public bool Overlaps(float x, float y, Hitbox other, float otherX, float otherY)
        {
            float left = x - OriginX, top = y - OriginY;
            float otherLeft = otherX - other.OriginX, otherTop = otherY - other.OriginY;
            return Width > 0 && Height > 0 && other.Width > 0 && other.Height > 0
                && left < otherLeft + other.Width && otherLeft < left + Width
                && top < otherTop + other.Height && otherTop < top + Height;
        }
    }
}

namespace Punk.IO
{
    /// <summary>
    /// Reads the commands that stand in for the window, one a line, until input ends.
    /// </summary>
    public static class CommandReader
    {
        public static void Run(Engine engine)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Execute(engine, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                    Console.WriteLine("cannot read command: " + line);
        }

        private static bool Execute(Engine engine, string[] words)
        {
            int frames;
            float x, y;
            object keyOrButton;
            string command = words.Length > 0 ? words[0] : "";

            if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
                for (int i = 0; i < frames; i++)
                    engine.Step();
            else if ((command == "press" || command == "release") && words.Length == 2 && TryParseKey(words[1], out keyOrButton))
                Input.Hold(keyOrButton, command == "press");
            else if (command == "mouse" && words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            {
                Input.MouseX = x;
                Input.MouseY = y;
            }
            else if (command == "focus" && words.Length == 1)
                FP.Screen.OnGainedFocus();
            else if (command == "show" && words.Length == 1)
                Renderer.Draw(FP.World);
            else
                return false;
            return true;
        }

        private static bool TryParseKey(string name, out object keyOrButton)
        {
            Keyboard.Key key;
            Mouse.Button button;
            keyOrButton = null;
            if (Enum.TryParse(name, out key))
                keyOrButton = key;
            else if (Enum.TryParse(name, out button))
                keyOrButton = button;
            return keyOrButton != null;
        }
    }
}
