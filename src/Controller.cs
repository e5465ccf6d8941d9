/*
 * Turns player input into an aim direction, a move vector and named action checks. The
 * keyboard-and-mouse controller reads WASD and the left mouse button. The dummy controller returns
 * zero vectors and false, and the player switches to it on death.
 */
using System;
using SFML.Window;
using Punk;
using Punk.Utils;
using Punk.Graphics;
using Punk.Tweens;
using Punk.Tweens.Misc;

namespace Gunbuilding
{
    public abstract class Controller
    {
        public abstract Vector2f GetAimDirection();
        public abstract Vector2f GetMoveVector();
        public abstract bool Check(string input);

        protected Entity owner { get; private set; }

        public Controller(Entity owner)
        {
            // A null owner is refused here because the keyboard-and-mouse controller reads the
            // owner's position and world.
            if (owner == null)
                throw new Exception("Owner cannot be null!");

            this.owner = owner;
        }
    }

    public class DummyInput : Controller
    {
        public DummyInput(Player owner) : base(owner) {    }

        public override Vector2f GetMoveVector() { return new Vector2f(0, 0); }
        public override Vector2f GetAimDirection() { return new Vector2f(0, 0); }
        public override bool Check(string input) { return false; }
    }

    public class KbMInput : Controller
    {
        private Vector2f move;

        public KbMInput(Entity owner) : base(owner)
        {
            move = new Vector2f();
            // Binds the 'fire' action that the player checks each update.
            Input.Define("fire", Mouse.Button.Left);
        }

        public override Vector2f GetMoveVector()
        {
            move = new Vector2f();

            if (Input.Check(Keyboard.Key.W))
                move.Y -= 1;
            if (Input.Check(Keyboard.Key.S))
                move.Y += 1;
            if (Input.Check(Keyboard.Key.A))
                move.X -= 1;
            if (Input.Check(Keyboard.Key.D))
                move.X += 1;

            // Diagonals are scaled to unit length: W with D gives (1, -1), length √2, so each part
            // becomes about 0.707. With no keys, or with opposing keys cancelling, len is 0 and a
            // zero vector comes back.
            Vector2f normal = new Vector2f();
            float len = move.X * move.X + move.Y * move.Y;
            if (len > 0)
            {
                len = 1.0f / (float)Math.Sqrt(len);
                normal.X = move.X * len;
                normal.Y = move.Y * len;
            }

            return normal;
        }

        public override Vector2f GetAimDirection()
        {
            Vector2f direction = new Vector2f();

            float angle = FP.Angle(owner.X, owner.Y, owner.World.MouseX, owner.World.MouseY);
            FP.AngleXY(ref direction.X, ref direction.Y, angle);
            
            return direction;
        }

        public override bool Check(string input)
        {
            return Input.Check(input);
        }
    }
}
