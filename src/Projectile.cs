/*
 * Base for shots: it notes when it joins the world, removes itself after two seconds, hands itself
 * each update to its movement and effect, and runs the effect's end step on removal.
 */
using System.Collections.Generic;
using Punk;
using SFML.Window;

namespace Gunbuilding
{
    public abstract class Projectile : Entity
    {
        private uint start;

        public Vector2f Direction;
        public Gunbuilding.Behavior.Movement Movement;
        public Gunbuilding.Behavior.Effect Effect;

        public Projectile() : base(0, 0)
        {
            Direction = new Vector2f();
        }

        public abstract Projectile Clone();

        public override void Added()
        {
            base.Added();

            start = FP.GetTimer();
        }

        public override void Update()
        {
            base.Update();

            if (FP.GetTimer() - start > 2000)
                World.Remove(this);

            // Movement and Effect must be set before the first update; the player assigns both
            // before adding each projectile.
            Movement.Update(this);
            Effect.Update(this);
        }

        public override void Removed()
        {
            base.Removed();

            Effect.End(this);
        }
    }
}
