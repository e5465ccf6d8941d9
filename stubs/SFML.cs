// Stand-in for the SFML multimedia library (SFML.Window, SFML.Graphics, SFML.Audio), which no
// package registry serves: only the types and members that the game and the engine stand-in use.
// It opens no window, draws nothing and plays no sound.
using System;

namespace SFML.Window
{
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public static class Keyboard
    {
        public enum Key { A, D, R, S, W }
    }

    public static class Mouse
    {
        public enum Button { Left }
    }
}

namespace SFML.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }
    }

    /// <summary>
    /// An image file's name and size; the size is read from the PNG header.
    /// </summary>
    public class Texture
    {
        internal string File { get; private set; }
        internal int Width { get; private set; }
        internal int Height { get; private set; }

        internal Texture(string file, byte[] data)
        {
            File = file;
            Load(data);
        }

        internal void Load(byte[] data)
        {
            // The IHDR chunk follows the 8-byte signature: length, "IHDR", then width and height
            // as big-endian 32-bit numbers.
            Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
        }
    }

    public class RenderWindow
    {
        public event EventHandler GainedFocus;

        internal void OnGainedFocus()
        {
            GainedFocus?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace SFML.Audio
{
    public class SoundBuffer
    {
        internal string File { get; private set; }
        internal byte[] Data { get; private set; }

        internal SoundBuffer(string file, byte[] data)
        {
            File = file;
            Load(data);
        }

        internal void Load(byte[] data)
        {
            Data = data;
        }
    }
}
