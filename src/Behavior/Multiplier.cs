/*
 * The default multiplier wraps one projectile in a one-element array and passes null through,
 * which means no shot.
 */
using Punk.Graphics;
using SFML.Window;
using Punk;
using Punk.Utils;

namespace Gunbuilding.Behavior
{
    public class Multiplier
    {
        public virtual Projectile[] Multiply(Projectile projectile)
        {
            return projectile != null ? new Projectile[] { projectile } : null;
        }
    }
}
