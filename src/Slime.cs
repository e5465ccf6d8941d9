/*
 * Runs a slime enemy: it grows in on spawn, then hops in an endless loop toward the last player
 * position it heard, by chaining path, squash and grow tweens. Touching another slime or the
 * player makes it explode and send damage within 200 pixels; being damaged instead makes it shrink
 * and die. Each removal spawns a new slime near the camera, so the count stays level.
 */
using System;
using System.Collections.Generic;
using Punk;
using Punk.Tweens;
using Punk.Tweens.Motion;
using Punk.Tweens.Misc;
using Punk.Utils;
using Punk.Graphics;
using SFML.Window;
using Punk.IO;
using Punk.Masks;
using SFML.Graphics;

namespace Gunbuilding
{
    public class Slime : Entity
    {
        Image leftEye, rightEye, body;

        /// <summary>
        /// Each slime loads its own four sounds and disposes of them when removed.
        /// </summary>
        Sfx 
            SPAWN   = new Sfx(Library.GetBuffer(@"assets/spawn.wav")),
            DIE     = new Sfx(Library.GetBuffer(@"assets/slimedie.wav")),
            SQUISH  = new Sfx(Library.GetBuffer(@"assets/slimejump.wav")),
            EXPLODE = new Sfx(Library.GetBuffer(@"assets/explode.wav"));

        public Slime(float x, float y) : base(x, y)
        {
            SPAWN.Volume = 50;
            DIE.Volume = 50;
            SQUISH.Volume = 50;
            EXPLODE.Volume = 50;

            CenterOrigin();

            body = Image.CreateRect(100, 100, FP.Color(0x1a5600));
            body.CenterOrigin();
            // Setting OriginY to the full height anchors the body at its bottom edge, so squash
            // and stretch happen from its base.
            body.OriginY = body.Height;

            leftEye = Image.CreateRect(10, 20, FP.Color(0xffffff));
            leftEye.X = -30;
            leftEye.Y = -(body.Height / 2);
            leftEye.CenterOrigin();

            rightEye = Image.CreateRect(10, 20, FP.Color(0xffffff));
            rightEye.X = 30;
            rightEye.Y = -(body.Height / 2);
            rightEye.CenterOrigin();

            AddGraphic(body);
            AddGraphic(leftEye);
            AddGraphic(rightEye);
            
            SetHitboxTo(body);
            OriginX = body.OriginX;
            OriginY = body.OriginY;

            // Damage is answered from the start, while explode and player messages are answered
            // only after the spawn tween ends, in Begin.
            AddResponse("damage", OnDeath);

            Type = "slime";

            // With destination on its own spot each step is zero, so the slime hops in place until
            // a player broadcast arrives.
            destination = new Vector2f(X, Y);
        }

        public override void Added()
        {
 	         base.Added();

             body.Scale = 0;
             VarTween t = new VarTween(Begin);
             t.Tween(body, "Scale", 1, 1, Ease.ElasticOut);
             AddTween(t);
             SPAWN.Play();
        }

        public override void Removed()
        {
 	         base.Removed();

             SPAWN.Dispose();
             DIE.Dispose();
             SQUISH.Dispose();
             EXPLODE.Dispose();

             // The replacement lands within half a screen of the camera on each axis.
             World.Add(new Slime(FP.Camera.X + (FP.Rand(FP.HalfWidth) * FP.Choose(1, -1)), FP.Camera.Y + (FP.Rand(FP.HalfHeight) * FP.Choose(1, -1))));
        }

        private void Begin()
        {
            leftEye.Scale = rightEye.Scale = 1;
            AddResponse("explode", Explode);
            AddResponse("player", OnNoticePlayer);
            Bounce();
        }

        private QuadPath path;
        private Vector2f destination;
        private void Bounce()
        {
            float step = 50.0f;
            float stepX = 0;
            float stepY = 0;
            // Each axis steps 50 pixels toward the destination or not at all; a target to the left
            // and below gives stepX -50 and stepY 50.
            if (destination.X < X)
            {
                stepX = -step;
            }else if(destination.X > X){
                stepX = step;
            }else{
                stepX = 0;

            }

            if (destination.Y < Y)
            {
                stepY = -step;
            }
            else if (destination.Y > Y)
            {
                stepY = step;
            }
            else
            {
                stepY = 0;
            }

            // The hop curves from the current spot through a point 150 pixels up to the landing
            // spot in 0.5 s, moving the entity itself, then calls Squish.
            path = new QuadPath(Squish);
            path.AddPoint(X, Y);
            path.AddPoint(X, Y - 150 + stepY);
            path.AddPoint(X + stepX, Y + stepY);
            path.SetMotion(0.5f);
            path.Object = this;
            AddTween(path);
        }

        private void Squish()
        {
            // Bounce, Squish and Grow each start the next when their tween finishes, so the loop
            // runs until its tweens are cleared.
            MultiVarTween t = new MultiVarTween(Grow);
            t.Tween(body, new { ScaleX = 0.8f, ScaleY = 1.2f }, 0.05f);
            AddTween(t);
            SQUISH.Play();
        }

        private void Grow()
        {
            MultiVarTween t = new MultiVarTween(Bounce);
            t.Tween(body, new { ScaleX = 1, ScaleY = 1}, 0.05f);
            AddTween(t);
        }

        private void OnDeath(params object[] args)
        {
            ClearTweens();
            RemoveHitboxNextTick();

            Action<Object> shrink = (o) =>
            {
                VarTween tween = new VarTween();
                tween.Tween(o, "Scale", 0, 0.1f);
                AddTween(tween);
            };

            shrink(leftEye);
            shrink(rightEye);

            MultiVarTween t = new MultiVarTween(() =>
            {
                World.Remove(this);
            }, TweenType.OneShot);
            t.Tween(body, new { ScaleX = 0, ScaleY = 0.7f, Angle = 0 }, 1, Ease.BounceOut);
            AddTween(t);
            DIE.Play();
        }

        private void RemoveHitboxNextTick()
        {
            // The hitbox is zeroed after one frame's time rather than at once.
            AddTween(new Punk.Tweens.Misc.Alarm(1 / FP.Framerate, () =>
            {
                SetHitbox(0, 0, 0, 0);
            }, TweenType.OneShot));
        }

        private void OnNoticePlayer(params object[] args)
        {
            destination.X = (float)args[0];
            destination.Y = (float)args[1];
        }

        public override void Update()
        {
            base.Update();

            if (CollideTypes(new string[] { Type, "player" }, X, Y) != null)
                OnMessage("explode");

            Layer = (int)Math.Round(-Y);
        }

        private void Explode(params object[] args)
        {
            // The responses are dropped first so the damage broadcast below, which may reach this
            // slime, cannot set off death or a second explosion. A player in range gets damage
            // with no projectile and dies.
            RemoveResponse("explode", Explode);
            RemoveResponse("damage", OnDeath);

            World.BroadcastMessageInCircle(X, Y, 200, "damage");

            ClearTweens();
            MultiVarTween t = new MultiVarTween(() =>
                {
                    World.Remove(this);
                }, TweenType.OneShot);
            // The body flattens to three times its width and zero height over 1.5 s, then the
            // slime is removed.
            t.Tween(body, new { ScaleX = 3, ScaleY = 0 }, 1.5f, Ease.ElasticOut);
            body.Color = FP.Color(0xFF0000);
            AddTween(t);
            leftEye.Alpha = rightEye.Alpha = 0;

            RemoveHitboxNextTick();

            EXPLODE.Play();
        }
    }
}
