/*
 * Rate-limits shots: Create returns a new projectile only once enough milliseconds have passed
 * since the last one, and null otherwise.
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
using Punk.IO;

namespace Gunbuilding.Behavior
{
    public class Spawner
    {
        private uint start = 0;
        private uint time;
        private uint rate;

        public Spawner(uint shotsPerSecond)
        {
            // Integer milliseconds between shots: 4 per second gives 250.
            rate = 1000 / shotsPerSecond;
            start = FP.GetTimer();
            // Starting time at rate lets the first call fire at once.
            time = rate;
        }

        public Projectile Create(Player parent)
        {
            if (time >= rate)
            {
                start = FP.GetTimer();
                time = 0;
                return OnCreate(parent.X, parent.Y, parent.World.MouseX, parent.World.MouseY);
            }
            else
            {
                // Elapsed time is measured only on refused calls, so a shot fires on the call
                // after one that saw rate ms pass.
                time = FP.GetTimer() - start;
                return null;
            }
        }

        protected virtual Projectile OnCreate(float x, float y, float mouseX, float mouseY)
        {
            return null;
        }
    }
}
