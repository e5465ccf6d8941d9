/*
 * Starts a round with a grass backdrop far behind everything, six slimes and the player at screen
 * centre; pressing R restarts with a fresh world.
 */
using Punk;
using Punk.IO;
using SFML.Graphics;
using Punk.Graphics;
using Punk.Graphics.SFML;
using Punk.Utils;
using SFML.Window;

namespace Gunbuilding
{
    class GameWorld : World
    {
        public GameWorld()
        {
        }

        public override void Begin()
        {
 	         base.Begin();

             AddGraphic(new Backdrop(Library.GetTexture("assets/grass.png"), true, true), 1000000, 0, 0);

             for (int i = 0; i < 6; i++)
                 Add(new Slime(FP.Rand(FP.Width) + FP.HalfWidth, FP.Rand(FP.Height) + FP.HalfHeight));

             Add(new Player(FP.HalfWidth, FP.HalfHeight));
        }

        public override void Update()
        {
            base.Update();

            Camera.Zoom = 2;

            if (Input.Pressed(Keyboard.Key.R))
                FP.World = new GameWorld();
        }
    }
}
