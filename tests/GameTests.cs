using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gunbuilding.Behavior;
using Xunit;

// The game reads standard input and writes standard output, which the tests redirect one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gunbuilding.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Runs Program.Main on the commands, as `dotnet run --project src` does, and returns what
        /// it printed; an Action in the script runs when the game has read the lines before it.
        /// </summary>
        private static string Play(params object[] script)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new Script(script));
            Program.Main(new string[0]);
            return output.ToString();
        }

        private class Script : TextReader
        {
            private readonly Queue<object> lines;

            public Script(object[] script)
            {
                lines = new Queue<object>(script);
            }

            public override string ReadLine()
            {
                while (lines.Count > 0 && lines.Peek() is Action)
                    ((Action)lines.Dequeue())();
                return lines.Count > 0 ? (string)lines.Dequeue() : null;
            }
        }

        /// <summary>
        /// The entity lines that `show` printed for frame n.
        /// </summary>
        private static string[] Frame(string output, int n)
        {
            return output.Split('\n').SkipWhile(l => !l.StartsWith($"frame {n} ")).Skip(1)
                .TakeWhile(l => !l.StartsWith("frame ") && !l.StartsWith("sound ")).ToArray();
        }

        private static string Player(string output, int n)
        {
            return Frame(output, n).Single(l => l.StartsWith("Player "));
        }

        private static int Count(string output, string line, int beforeFrame = int.MaxValue)
        {
            return output.Split('\n').TakeWhile(l => !l.StartsWith($"frame {beforeFrame} ")).Count(l => l == line);
        }

        [Fact]
        public void StartsARound()
        {
            string output = Play("wait 1", "show");

            Assert.StartsWith("window opened: 640x480 at 60 fps\n", output);
            Assert.Equal(6, Count(output, "sound assets/spawn.wav"));
            string[] frame = Frame(output, 1);
            Assert.StartsWith("Entity - 0,0 layer 1000000: Backdrop assets/grass.png 64x64", frame[0]);
            Assert.Equal(6, frame.Count(l => l.StartsWith("Slime slime ")));
            Assert.StartsWith("Player player 320,240 ", Player(output, 1));
        }

        [Fact]
        public void MovesWithWasdAndTheCameraFollows()
        {
            string output = Play("press D", "wait 10", "show", "release D", "press W", "press D", "wait 10", "show",
                "press A", "wait 10", "show");

            Assert.Contains("frame 10 camera 370,240 zoom 2 ", output);
            Assert.StartsWith("Player player 370,240 ", Player(output, 10));
            // W and D together: as fast as one key alone.
            Assert.StartsWith("Player player 405.36,204.64 ", Player(output, 20));
            // A and D cancel; W still moves up.
            Assert.StartsWith("Player player 405.36,154.64 ", Player(output, 30));
        }

        [Fact]
        public void AimsTheGunAtThePointer()
        {
            string output = Play("wait 1", "mouse 420 240", "wait 1", "show", "mouse 320 340", "wait 1", "show");

            Assert.Contains("| Image 60x20 #666666 scale 1 scaleX 1 scaleY 1 angle 0 ", Player(output, 2));
            Assert.Contains("| Image 60x20 #666666 scale 1 scaleX 1 scaleY 1 angle 90 ", Player(output, 3));
        }

        [Fact]
        public void FiresFourBulletsFourTimesASecondWithRecoil()
        {
            // The pointer stays at the window's corner, up and left of the player, away from the slimes.
            string output = Play("wait 1", "press Left", "wait 1", "show", "wait 9", "show", "wait 6", "show",
                "wait 44", "show", "release Left", "wait 60", "show");

            // The first copy keeps the aim; the other three keep their offsets from it.
            string[] bullets = Frame(output, 2).Where(l => l.StartsWith("Bullet - ")).Select(l => l.Split(' ')[2]).ToArray();
            Assert.Equal("256,192", bullets[0]);
            Assert.Equal(4, bullets.Distinct().Count());
            Assert.Contains("| Image 60x20 #666666 scale 1 scaleX 0.5 scaleY 1.5 ", Player(output, 2));
            Assert.Contains("| Image 60x20 #666666 scale 1 scaleX 1 scaleY 1 ", Player(output, 11));
            Assert.Equal(1, Count(output, "sound assets/shotgun.wav", beforeFrame: 17));
            Assert.Equal(4, Count(output, "sound assets/shotgun.wav", beforeFrame: 61));
            Assert.Equal(4, Count(output, "sound assets/shotgun.wav"));
        }

        [Fact]
        public void BulletsFlyForTwoSecondsAndEndInASplash()
        {
            string output = Play("wait 1", "press Left", "wait 1", "release Left", "wait 1", "show", "wait 119", "show",
                "wait 1", "show", "wait 23", "show", "wait 1", "show");

            Assert.Contains(Frame(output, 3), l => l.StartsWith("Bullet - 240,180 layer -239: Image 10x10 #FF6666 "));
            Assert.Equal(4, Frame(output, 122).Count(l => l.StartsWith("Bullet ")));
            Assert.DoesNotContain(Frame(output, 123), l => l.StartsWith("Bullet "));
            Assert.Equal(4, Frame(output, 123).Count(l => l.EndsWith(": Emitter assets/splash.png particles 30")));
            Assert.Equal(4, Frame(output, 146).Count(l => l.Contains("Emitter")));
            Assert.DoesNotContain(Frame(output, 147), l => l.Contains("Emitter"));
        }

        [Fact]
        public void RStartsANewRound()
        {
            string output = Play("press D", "wait 10", "release D", "press R", "wait 2", "show");

            Assert.Equal(12, Count(output, "sound assets/spawn.wav"));
            Assert.Equal(6, Frame(output, 12).Count(l => l.StartsWith("Slime ")));
            Assert.Matches("^Player player 320,240 .*: Image 50x100 .* \\| Image 60x20 ", Player(output, 12));
        }

        [Fact]
        public void FocusReloadsTheAssets()
        {
            string grass = Path.Combine(AppContext.BaseDirectory, "assets/grass.png");
            byte[] original = File.ReadAllBytes(grass);
            try
            {
                string output = Play("wait 1", "show",
                    (Action)(() => File.Copy(Path.Combine(AppContext.BaseDirectory, "assets/splash.png"), grass, true)),
                    "focus", "wait 1", "show");

                Assert.EndsWith("Backdrop assets/grass.png 64x64", Frame(output, 1)[0]);
                Assert.EndsWith("Backdrop assets/grass.png 8x8", Frame(output, 2)[0]);
            }
            finally
            {
                File.WriteAllBytes(grass, original);
                Punk.Library.Reload();
            }
        }

        [Fact]
        public void NoShotStaysNoShot()
        {
            Assert.Null(new Multiplier().Multiply(null));
            Assert.Null(new X4Multiplier().Multiply(null));
        }

        [Fact]
        public void SlimesGrowInThenHopTowardThePlayer()
        {
            // The player first shoots the slime at 338,359, which touches it and would explode.
            string output = Play("wait 1", "show", "mouse 330 400", "press Left", "wait 1", "release Left", "wait 58", "show",
                "wait 66", "show", "wait 3", "show");

            Assert.Contains(Frame(output, 1), l => l.StartsWith("Slime slime 479,293 layer -293: Image 100x100 #1A5600 scale 0.16 "));
            Assert.Contains(Frame(output, 60), l => l.StartsWith("Slime slime 479,293 layer -293: Image 100x100 #1A5600 scale 1 "));
            Assert.Equal(0, Count(output, "sound assets/slimejump.wav", beforeFrame: 60));
            // The first hop, before the slime has heard of the player, lands where it started; the
            // second ends 50 px closer on each axis, and a squish follows.
            Assert.Contains(Frame(output, 126), l => l.StartsWith("Slime slime 429,243 layer -243: Image 100x100 #1A5600 scale 1 scaleX 1 scaleY 1 "));
            Assert.Contains(Frame(output, 129), l => l.StartsWith("Slime slime 429,243 layer -243: Image 100x100 #1A5600 scale 1 scaleX 0.8 scaleY 1.2 "));
            Assert.Equal(5, Count(output, "sound assets/slimejump.wav"));
        }

        [Fact]
        public void AShotSlimeDiesAndARespawnKeepsSix()
        {
            // The pointer on the slime at 479,293; one copy of each shot hits: the first this slime,
            // the second, 250 ms later, passes through it and hits the slime at 338,359.
            string output = Play("mouse 638 260", "wait 1", "press Left", "wait 17", "release Left", "wait 5", "show",
                "wait 39", "show", "wait 1", "show");

            Assert.Equal(2, Count(output, "sound assets/hit.wav"));
            Assert.Contains("sound assets/slimedie.wav", output);
            Assert.Contains(Frame(output, 23), l => l.StartsWith("Slime slime 479,293 ") && l.Contains(" | Image 10x20 #FFFFFF scale 0 "));
            Assert.Contains(Frame(output, 62), l => l.StartsWith("Slime slime 479,293 ") && l.Contains(" scaleX 0.01 scaleY 0.7 "));
            Assert.DoesNotContain(Frame(output, 63), l => l.StartsWith("Slime slime 479,293 "));
            Assert.Equal(6, Frame(output, 63).Count(l => l.StartsWith("Slime ")));
            Assert.Equal(7, Count(output, "sound assets/spawn.wav"));
        }

        [Fact]
        public void AGrownSlimeTouchingAnotherExplodesOnce()
        {
            // The slimes at 618,610 and 546,693 overlap from the start and finish growing in frame 60,
            // as does the slime at 338,359, which touches the player.
            string output = Play("wait 59", "show", "wait 1", "show", "wait 77", "show", "wait 2", "show",
                "wait 10", "show", "wait 1", "show");

            Assert.Equal(0, Count(output, "sound assets/explode.wav", beforeFrame: 59));
            // Frame 60's two, and a slime at 712,308 later.
            Assert.Equal(3, Count(output, "sound assets/explode.wav", beforeFrame: 137));
            Assert.Contains("sound assets/slimedie.wav", output.Substring(0, output.IndexOf("frame 60 ")));
            Assert.Contains(Frame(output, 60), l => l.StartsWith("Slime slime 618,610 layer -610: Image 100x100 #FF0000 ")
                && l.EndsWith("alpha 0 | Image 10x20 #FFFFFF scale 1 scaleX 1 scaleY 1 angle 0 alpha 0"));
            // Its own blast does not kill it: the body ends flat, not shrunk.
            Assert.Contains(Frame(output, 149), l => l.StartsWith("Slime slime 618,610 layer -610: Image 100x100 #FF0000 scale 1 scaleX 3 scaleY 0 "));
            Assert.DoesNotContain(Frame(output, 150), l => l.StartsWith("Slime slime 618,610 "));
            Assert.Equal(6, Frame(output, 150).Count(l => l.StartsWith("Slime ")));
            // The slime touching the player explodes too, and its blast kills the player.
            Assert.Contains(Frame(output, 60), l => l.StartsWith("Slime slime 338,359 layer -359: Image 100x100 #FF0000 "));
            Assert.Contains(": Image 50x100 ", Player(output, 59));
            Assert.EndsWith(": Text \"YOU DIED\\nPress R to restart\" size 30", Player(output, 60));
        }

        [Fact]
        public void ADeadPlayerNeitherMovesNorFiresUntilR()
        {
            // Moving down and firing at the slime at 338,359 just below: the player's own splash,
            // within 100 px, spares it; a slime's blast kills it in frame 211.
            string output = Play("wait 1", "mouse 330 400", "press S", "press Left", "wait 1", "release Left", "wait 1", "show",
                "release S", "wait 208", "show", "press D", "press Left", "wait 100", "show", "release D", "release Left",
                "press R", "wait 1", "show");

            Assert.Contains("sound assets/slimedie.wav", output.Substring(0, output.IndexOf("frame 3 ")));
            Assert.StartsWith("Player player 320,250 layer -250: Image 50x100 ", Player(output, 3));
            Assert.Equal("Player player 320,250 layer -250: Text \"YOU DIED\\nPress R to restart\" size 30", Player(output, 211));
            Assert.StartsWith("Player player 320,250 ", Player(output, 311));
            Assert.Equal(1, Count(output, "sound assets/shotgun.wav"));
            Assert.Contains("sound assets/slimejump.wav", output);
            Assert.Matches("^Player player 320,240 .*: Image 50x100 .* \\| Image 60x20 ", Player(output, 312));
        }
    }
}
