/*
 * Movement decides how a projectile travels each update. The basic kind moves it by its Direction
 * vector every frame, so a bullet, whose Direction has length 20, covers 20 pixels a frame.
 */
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
    public abstract class Movement
    {
        public virtual void Update(Projectile projectile) {}

        public abstract Movement Clone();
    }

    public class BasicMovement : Movement
    {
        public BasicMovement()
        {
        }

        public override Movement Clone()
        {
            return new BasicMovement();
        }

        public override void Update(Projectile projectile)
        {
 	         base.Update(projectile);

             projectile.MoveBy(projectile.Direction.X, projectile.Direction.Y);
        }
    }
}
