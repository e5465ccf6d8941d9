/*
 * Opens a 640 by 480 window at 60 frames a second, starts the first game world, and reloads
 * library assets each time the window regains focus.
 */
using System;
using SFML.Window;
using SFML.Audio;
using Punk;
using Punk.IO;
using Punk.Graphics;
using Punk.Tweens.Misc;
using Punk.Tweens.Motion;
using Punk.Utils;

namespace Gunbuilding
{
    class Program : Engine
    {
        public static void Main(string[] args)
        {
            new Program();
        }

        public Program() : base(640, 480, 60f)
        {
        }

        public override void Init()
        {
            base.Init();
            FP.World = new GameWorld();

            FP.Screen.GainedFocus += (object sender, System.EventArgs args) =>
                {
                    Library.Reload();
                };
        }
    }
}
