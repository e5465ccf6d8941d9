/*
 * Makes four clones of a projectile at small random offsets from its spawn point, using the
 * original only as a template.
 */
using SFML.Window;
using Punk;

namespace Gunbuilding.Behavior
{
    public class X4Multiplier : Multiplier
    {
        public X4Multiplier()
        {
        }

        public override Projectile[] Multiply(Projectile projectile)
        {
            if (projectile == null)
                return null;

            float baseAngle = FP.Angle(0, 0, projectile.Direction.X, projectile.Direction.Y);
            Vector2f offset = new Vector2f();
            Vector2f origin = new Vector2f(projectile.X, projectile.Y);

            Projectile[] projectiles = new Projectile[4];
            for (int i = 0; i < 4; i++)
            {
                // At i = 0 the offset is zero, so the first clone sits on the original spot.
                float angle = baseAngle + FP.Choose(i * -15, i * 15);
                FP.AngleXY(ref offset.X, ref offset.Y, angle, i * 10 * FP.Choose(1, -1), i * 10 * FP.Choose(1, -1));

                // Moving, cloning and then restoring the original keeps every offset measured from
                // the same origin.
                projectile.X += offset.X;
                projectile.Y += offset.Y;
                projectiles[i] = projectile.Clone();

                projectile.X = origin.X;
                projectile.Y = origin.Y;
            }

            return projectiles;
        }
    }
}
