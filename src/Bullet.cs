/*
 * A 10-pixel red square shot from a point toward the mouse at 20 pixels a frame. On touching a
 * slime it plays a hit sound, tells the slime to take damage and removes itself, which sets off
 * the projectile's end effect.
 */
using System.Collections.Generic;
using Punk;
using Punk.Graphics;
using Punk.Masks;
using Punk.Utils;
using Punk.Tweens;
using Punk.Tweens.Misc;
using Punk.Graphics.SFML;
using SFML.Graphics;
using SFML.Window;
using SFML.Audio;

namespace Gunbuilding
{
    public class Bullet : Projectile
    {
        public const int SPEED = 20;
        private float toX;
        private float toY;

        public Bullet(float x, float y, float mouseX, float mouseY)
        {
            X = x;
            Y = y;
            // The target is kept so Clone can build a copy at a new position that still aims at
            // the same point.
            toX = mouseX;
            toY = mouseY;
            Direction = new Vector2f(mouseX - x, mouseY - y);
            Direction = VectorHelper.Normalized(Direction, SPEED);

            Graphic = Image.CreateRect(10, 10, FP.Color(0xff6666));

            SetHitboxTo(Graphic);
            CenterOrigin();

            (Graphic as Image).CenterOrigin();
            (Graphic as Image).Angle = FP.Angle(x, y, mouseX, mouseY);
        }

        public override Projectile Clone()
        {
            return new Bullet(X, Y, toX, toY);
        }

        public override void Update()
        {
 	         base.Update();

             Entity e;
             if ((e = Collide("slime", X, Y)) != null)
             {
                 HIT.Play();
                 e.OnMessage("damage");
                 World.Remove(this);
             }
        }

        static Sfx HIT = new Sfx(Library.GetBuffer(@"assets/hit.wav"));
    }
}
