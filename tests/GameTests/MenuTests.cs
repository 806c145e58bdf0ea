/*
 * These tests check the menu that Game1 shows at start, each through its own GameRun.Play, so
 * every test gets a fresh Game1. Keys are tapped through GameRun, and the result is read back as
 * pixels from Screen. The helpers find buttons at fixed coordinates and tell their state apart by
 * exact colour. A few checks read private static fields by reflection, because volume and the
 * floating messages have no public getter.
 */
using System.Linq;
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace GameTests
{
    public class MenuTests
    {
        /// <summary>
        /// These are exact pixel colours sampled on a button: buttonColor for a plain button, and
        /// onColor or offColor for a toggle in each state. The first test expects buttons 1 and 2
        /// to start as onColor.
        /// </summary>
        internal static readonly Color buttonColor = new Color(87, 66, 93), onColor = new Color(87, 106, 93), offColor = new Color(127, 66, 93);

        // The buttons stand at x 1024 from y 180 down, 126 apart; only the selected one, grown,
        // reaches x 914.
        static float ButtonY(int index) => 180 + 126 * index;

        /// <summary>
        /// All buttons reach x 1024, so this reads a button's state whether or not it is selected.
        /// For example, index 2 is read at y 432.
        /// </summary>
        static Color Button(Color[] screen, int index) => GameRun.At(screen, 1024, ButtonY(index));

        internal static Color Button(GameRun run, int index) => Button(run.Screen(), index);

        /// <summary>
        /// The check is made at x 914, which only the grown, selected button reaches. Single throws
        /// unless exactly one button matches, so this also asserts that exactly one button is
        /// selected.
        /// </summary>
        static int SelectedButton(GameRun run)
        {
            var screen = run.Screen();
            return Enumerable.Range(0, 4).Single(i => new[] { buttonColor, onColor, offColor }.Contains(GameRun.At(screen, 914, ButtonY(i))));
        }

        [Fact]
        public void StartShowsTheMenuInA1280x720WindowWithMusic()
        {
            GameRun.Play(run =>
            {
                var parameters = run.Game.GraphicsDevice.PresentationParameters;
                // The back buffer size is the window size the game asked for.
                Assert.Equal((1280, 720), (parameters.BackBufferWidth, parameters.BackBufferHeight));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                run.Wait(0.2f);
                var before = run.Screen();
                // These are fixed white pixels of the menu artwork, sampled once the menu has had
                // a few frames to draw.
                Assert.Equal(Color.White, GameRun.At(before, 213, 360));
                Assert.Equal(Color.White, GameRun.At(before, 128, 612));
                Assert.Equal(new[] { buttonColor, onColor, onColor, buttonColor }, Enumerable.Range(0, 4).Select(i => Button(before, i)));

                // The stars drift.
                run.Wait(1);
                // Two screens taken a second apart must differ somewhere.
                Assert.False(before.SequenceEqual(run.Screen()));
            });
        }

        [Fact]
        public void SelectionMovesAndStopsAtTheFirstAndLastButton()
        {
            GameRun.Play(run =>
            {
                // Waiting half a second before each check lets the selected button grow to x 914.
                run.Wait(0.5f);
                Assert.Equal(0, SelectedButton(run));
                // Down and S both move the selection down, so two taps go from 0 to 2. The three
                // Downs after that stop at 3, and the four upward taps, mixing Up and W, stop at
                // 0.
                run.Tap(Keys.Down, Keys.S);
                run.Wait(0.5f);
                Assert.Equal(2, SelectedButton(run));
                run.Tap(Keys.Down, Keys.Down, Keys.Down);
                run.Wait(0.5f);
                Assert.Equal(3, SelectedButton(run));
                run.Tap(Keys.Up, Keys.W, Keys.Up, Keys.Up);
                run.Wait(0.5f);
                Assert.Equal(0, SelectedButton(run));
            });
        }

        [Fact]
        public void SecondButtonTurnsSoundOffAndOn()
        {
            GameRun.Play(run =>
            {
                // The volume field is private and static, so it is read by reflection.
                var volume = typeof(Stuff).GetField("volume", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                // Down selects button 1 and Enter activates it. The extra frame lets the button
                // redraw before it is sampled.
                run.Tap(Keys.Down, Keys.Enter);
                run.Frames(1);
                Assert.Equal(offColor, Button(run, 1));
                Assert.Equal(0f, volume.GetValue(null));
                // Space activates the selected button just as Enter does.
                run.Tap(Keys.Space);
                run.Frames(1);
                Assert.Equal(onColor, Button(run, 1));
                Assert.Equal(1f, volume.GetValue(null));
            });
        }

        [Fact]
        public void ThirdButtonStopsAndRestartsTheMusic()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Down, Keys.Down, Keys.Enter);
                run.Frames(1);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                Assert.Equal(offColor, Button(run, 2));
                // Z also activates the selected music button, which turns the music back on.
                run.Tap(Keys.Z);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            });
        }

        [Fact]
        public void QuitButtonEndsTheProgram()
        {
            GameRun.Play(run =>
            {
                bool ended = false;
                run.Game.Exiting += (sender, e) => ended = true;
                run.Tap(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
                // Frames only calls Menu.Update. Game1.Update is where exitGame is checked and
                // Exit is called, so one real frame is needed before Exiting is raised.
                run.Game.RunOneFrame();
                Assert.True(ended);
            });
        }

        [Fact]
        public void EscapePausesAndFreezesTheRoundSpaceResumesEscapeLeaves()
        {
            GameRun.Play(run =>
            {
                // Enter on the first button starts a round, and the one-second wait lets the hero
                // appear and move.
                run.Tap(Keys.Enter);
                run.Wait(1);
                var hero = GameRun.Hero;
                run.Tap(Keys.Escape);
                var frozen = hero.position;
                run.Wait(0.5f);
                Assert.Equal(frozen, hero.position);
                // A white centre pixel shows the pause screen, and a first button that is not
                // buttonColor shows the menu is not up.
                Assert.Equal(Color.White, run.Pixel(640, 360));
                Assert.NotEqual(buttonColor, Button(run, 0));

                run.Tap(Keys.Space);
                run.Wait(0.5f);
                // Resuming keeps the same hero object and lets it move again.
                Assert.Same(hero, GameRun.Hero);
                Assert.NotEqual(frozen, hero.position);

                // The first Escape pauses the game and the second leaves to the menu.
                run.Tap(Keys.Escape, Keys.Escape);
                run.Wait(0.2f);
                Assert.Equal(buttonColor, Button(run, 0));
            });
        }

        [Fact]
        public void FloatingTextShowsInEveryStateAndFadesOverOneSecond()
        {
            GameRun.Play(run =>
            {
                // The darkest pixel where the text stands: 0 under opaque black text, 140 on the
                // bare background.
                int Darkest()
                {
                    var screen = run.Screen();
                    return Enumerable.Range(640, 30).SelectMany(y => Enumerable.Range(560, 150).Select(x => GameRun.At(screen, x, y))).Min(c => c.R + c.G + c.B);
                }
                var messages = (System.Collections.IList)typeof(TextDrawer).GetField("messages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

                TextDrawer.AddMessage("Floating text", new Vector2(560, 640));
                Assert.Equal(0, Darkest());
                run.Wait(0.5f);
                // Half a second in, the text is partly transparent, so the darkest sum lies
                // between fully black and bare background.
                Assert.InRange(Darkest(), 20, 120);
                run.Wait(0.52f);
                // After 1.02 seconds the text is gone and its entry has been taken out of the
                // list.
                Assert.Equal(140, Darkest());
                Assert.Empty(messages);

                // The round is started so that a new message is checked outside the menu as well.
                run.Tap(Keys.Enter);
                TextDrawer.AddMessage("Floating text", new Vector2(560, 640));
                Assert.Equal(0, Darkest());
            });
        }
    }
}
