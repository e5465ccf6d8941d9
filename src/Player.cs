/*
 * Runs the player each frame: it reads aim and movement from its controller, turns the gun, moves,
 * fires while 'fire' is held, centres the camera and tells slimes within 800 pixels where it is.
 * Firing runs the behaviour chain: the spawner rate-limits and builds one projectile, the
 * multiplier copies it, and each copy gets its own movement and effect clones before joining the
 * world.
 */
using System;
using Punk;
using Punk.Utils;
using Punk.Graphics;
using Punk.Graphics.SFML;
using Punk.Tweens;
using Punk.Tweens.Misc;
using SFML.Graphics;
using SFML.Window;

namespace Gunbuilding
{
    public class Player : Entity
    {
        private Image gun, body;

        private Gunbuilding.Behavior.Spawner spawner;
        private Gunbuilding.Behavior.Multiplier multiplier;
        private Gunbuilding.Behavior.Movement movement;
        private Gunbuilding.Behavior.Effect effect;

        private Controller controller;
        
        public Player(float x, float y) : base(x, y)
        {
            spawner =           new Gunbuilding.Behavior.BulletSpawner();
            multiplier =        new Gunbuilding.Behavior.X4Multiplier();
            movement =          new Gunbuilding.Behavior.BasicMovement();
            effect =            new Gunbuilding.Behavior.SplashDamageEffect();

            AddGraphic(body =   Image.CreateRect(50, 100, FP.Color(0xff863A)));
            AddGraphic(gun =    Image.CreateRect(60, 20, FP.Color(0x666666)));
            controller =        new KbMInput(this);

            body.CenterOrigin();
            // The body is what slimes touch.
            SetHitboxTo(body);
            CenterOrigin();
            // A negative origin puts the gun's pivot 30 pixels left of its left edge, so the gun
            // swings around the player's centre, drawn 30 pixels out.
            gun.OriginX = -30;
            gun.OriginY = gun.Height / 2;

            Type = "player";

            AddResponse("damage", OnDamage);
        }

        private void OnDamage(params object[] args)
        {
            // A splash of the player's own shot carries its projectile and does not hurt.
            if (args.Length > 0 && args[0] is Projectile)
                return;

            // With dummy input the player stops moving and firing, but it keeps centring the
            // camera and broadcasting its position.
            controller = new DummyInput(this);
            Graphic = new Text("YOU DIED\nPress R to restart", 0, 0)
            {
                Size = 30
            };
        }
        
        public override void Update()
        {
            base.Update();

            Vector2f direction = controller.GetAimDirection();

            gun.Angle = FP.Angle(0, 0, direction.X, direction.Y);

            // The keyboard controller gives a unit vector, and scaling it to 5 makes the player
            // walk 5 pixels a frame.
            Vector2f moveVector = VectorHelper.Normalized(controller.GetMoveVector(), 5);

            MoveBy(moveVector.X, moveVector.Y);

            if (controller.Check("fire"))
                Fire();

            FP.Camera.X = X;
            FP.Camera.Y = Y;

            World.BroadcastMessageInCircle(X, Y, 800, "player", X, Y);
            
            // Layer follows negative Y, the same rule Slime uses, so depth order tracks screen
            // height.
            Layer = (int)Math.Round(-Y);
        }

        private void Fire()
        {
            Projectile p = spawner.Create(this);
            Projectile[] projectiles = multiplier.Multiply(p);

            // Null means the spawner is still cooling down, so no recoil or projectiles follow.
            if (projectiles == null)
                return;

            // Recoil: the gun squashes, then springs back to normal scale over 0.15 s.
            gun.ScaleX = 0.5f;
            gun.ScaleY = 1.5f;

            MultiVarTween t = new MultiVarTween();
            t.Tween(gun, new { ScaleX = 1, ScaleY = 1 }, 0.15f);
            AddTween(t);

            foreach (Projectile projectile in projectiles)
            {
                projectile.Movement = movement.Clone();
                projectile.Effect = effect.Clone();
                projectile.Layer = Layer + 1;

                Vector2f direction = controller.GetAimDirection();
                // Moves each copy 80 pixels along the aim, keeping the offset the multiplier set
                // from the player's centre.
                projectile.X += direction.X * 80;
                projectile.Y += direction.Y * 80;

                World.Add(projectile);
            }
        }
    }
}
