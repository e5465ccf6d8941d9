/*
 * Fires a bullet toward the mouse at most four times a second, playing a shotgun sound with each
 * shot.
 */
using Punk;
using Gunbuilding;

namespace Gunbuilding.Behavior
{
    public class BulletSpawner : Spawner
    {
        static Sfx SHOOT = new Sfx(Library.GetBuffer(@"assets/shotgun.wav"));

        public BulletSpawner() : base(4)
        {
        }

        protected override Projectile OnCreate(float x, float y, float mouseX, float mouseY)
        {
            SHOOT.Play();
            return new Bullet(x, y, mouseX, mouseY);
        }
    }
}
