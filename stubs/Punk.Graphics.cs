// Stand-in for the engine's graphics (Punk.Graphics, Punk.Graphics.SFML): the values that each
// graphic would be drawn with, and a renderer that prints a frame as text instead of drawing it.
using System;
using System.Linq;
using SFML.Graphics;

namespace Punk.Graphics
{
    public class Image : Graphic
    {
        public float OriginX { get; set; }
        public float OriginY { get; set; }
        public float Angle { get; set; }
        public float Scale { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Alpha { get; set; }
        public Color Color { get; set; }

        public static Image CreateRect(int width, int height, Color color)
        {
            return new Image { Width = width, Height = height, Color = color, Scale = 1, ScaleX = 1, ScaleY = 1, Alpha = 1 };
        }

        public void CenterOrigin()
        {
            OriginX = Width / 2f;
            OriginY = Height / 2f;
        }

        public override string ToString()
        {
            return FormattableString.Invariant(
                $"Image {Width}x{Height} #{Color.R:X2}{Color.G:X2}{Color.B:X2} scale {Scale:0.##} scaleX {ScaleX:0.##} scaleY {ScaleY:0.##} angle {Angle:0.##} alpha {Alpha:0.##}");
        }
    }

    public class Text : Graphic
    {
        private readonly string text;

        public int Size { get; set; }

        public Text(string text, float x, float y)
        {
            this.text = text;
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return $"Text \"{text.Replace("\n", "\\n")}\" size {Size}";
        }
    }

    /// <summary>
    /// A texture tiled over the view; its size is the texture's.
    /// </summary>
    public class Backdrop : Graphic
    {
        private readonly Texture texture;

        public Backdrop(Texture texture, bool repeatX, bool repeatY)
        {
            this.texture = texture;
        }

        public override int Width
        {
            get { return texture.Width; }
        }

        public override int Height
        {
            get { return texture.Height; }
        }

        public override string ToString()
        {
            return $"Backdrop {texture.File} {Width}x{Height}";
        }
    }

    /// <summary>
    /// Counts the particles it emits; none of them moves or is drawn.
    /// </summary>
    public class Emitter : Graphic
    {
        private readonly Texture texture;
        private int particles;

        public bool Relative { get; set; }

        public Emitter(Texture texture)
        {
            this.texture = texture;
            Relative = true;
        }

        public ParticleType NewType(string name)
        {
            return new ParticleType();
        }

        public void Emit(string name, float x, float y)
        {
            particles++;
        }

        public override string ToString()
        {
            return $"Emitter {texture.File} particles {particles}";
        }
    }

    /// <summary>
    /// How a kind of particle looks and moves; the stand-in draws no particles, so the settings are
    /// taken and not kept.
    /// </summary>
    public class ParticleType
    {
        public ParticleType SetAlpha(float start, float finish)
        {
            return this;
        }

        public ParticleType SetColor(Color start, Color finish)
        {
            return this;
        }

        public ParticleType SetMotion(float angle, float distance, float duration, float angleRange, float distanceRange, float durationRange, Func<float, float> ease)
        {
            return this;
        }

        public ParticleType SetGravity(float gravity, float gravityRange)
        {
            return this;
        }
    }
}

namespace Punk.Graphics.SFML
{
    /// <summary>
    /// Prints a frame: the camera and the pointer, then each entity from back to front with the
    /// graphics that it would draw.
    /// </summary>
    public static class Renderer
    {
        public static void Draw(World world)
        {
            Camera camera = world.Camera;
            Console.WriteLine(FormattableString.Invariant(
                $"frame {FP.Frames} camera {camera.X:0.##},{camera.Y:0.##} zoom {camera.Zoom:0.##} mouse {world.MouseX:0.##},{world.MouseY:0.##}"));
            foreach (Entity e in world.Entities.OrderByDescending(e => e.Layer))
                Console.WriteLine(FormattableString.Invariant(
                    $"{e.GetType().Name} {e.Type ?? "-"} {e.X:0.##},{e.Y:0.##} layer {e.Layer}: {string.Join(" | ", e.Graphics)}"));
        }
    }
}
