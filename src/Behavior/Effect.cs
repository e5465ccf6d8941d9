/*
 * Effects are hooks that a projectile runs every update and once when it is removed from the
 * world. The splash effect, on removal, bursts green particles and sends damage to everything
 * within 100 pixels of where the projectile ended.
 */
using System.Collections.Generic;
using Punk;
using SFML.Graphics;
using SFML.Window;
using Punk.Graphics;
using Punk.Graphics.SFML;
using Punk.Utils;
using Punk.Tweens;
using Punk.Tweens.Misc;
using Gunbuilding;

namespace Gunbuilding.Behavior
{
    /// <summary>
    /// Both hooks do nothing unless overridden. Clone must return a new instance, since each fired
    /// projectile gets its own copy.
    /// </summary>
    public abstract class Effect
    {
        public virtual void Update(Projectile projectile) {}
        public virtual void End(Projectile projectile) {}

        public abstract Effect Clone();
    }

    public class BasicEffect : Effect
    {
        public BasicEffect() : base()
        {
        }

        public override Effect Clone()
        {
            return new BasicEffect();
        }
    }

    public class SplashDamageEffect : Effect
    {
        public SplashDamageEffect()
        {
        }

        /// <summary>
        /// Runs whether the projectile hit a slime or timed out after two seconds, since both paths
        /// remove it from the world.
        /// </summary>
        public override void End(Projectile projectile)
        {
            base.End(projectile);

            int radius = 100;
            float duration = 0.2f;

            World world = projectile.World;

            Emitter emitter = new Emitter(Library.GetTexture("assets/splash.png"));
            emitter.Relative = false;
            emitter.NewType("p")
                .SetAlpha(1.0f, 0.0f)
                .SetColor(FP.Color(0x00D839), FP.Color(0x00D880))
                .SetMotion(0f, radius, duration, 360, 10, 0.1f, Ease.CubeOut)
                .SetGravity(0.2f, 0);

            Entity emitterEntity = world.AddGraphic(emitter);
            // The emitter entity is removed 0.4 s later, twice the particle duration, so the burst
            // can fade out first.
            world.AddTween(new Punk.Tweens.Misc.Alarm(duration * 2f, () =>
                {
                    world.Remove(emitterEntity);
                }, TweenType.OneShot));

            // Uses the same radius as the particle spread, so the damage area matches the visible
            // burst; the projectile goes with the message, so the player who fired it is spared.
            world.BroadcastMessageInCircle(projectile.X, projectile.Y, radius, "damage", projectile);

            for (int i = 0; i < 30; i++)
                emitter.Emit("p", projectile.X, projectile.Y);
        }

        public override Effect Clone()
        {
            return new SplashDamageEffect();
        }
    }
}
