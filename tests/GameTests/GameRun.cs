using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using GameLib.ClassFiles;
using GameMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameTests
{
    /// <summary>
    /// Starts the real Game1 for one test and plays it frame by frame, pressing keys through
    /// MonoGame's own keyboard state. All game work runs on one thread, which owns the window and
    /// its OpenGL context.
    /// </summary>
    class GameRun
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static GameRun()
        {
            new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
        }

        public static void Play(Action<GameRun> test)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        using (var game = new Game1())
                            test(new GameRun(game));
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        public readonly Game1 Game;
        readonly List<Keys> keys = new List<Keys>();

        GameRun(Game1 game)
        {
            Game = game;
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys });
            Game.RunOneFrame();
        }

        public MainMenu Menu => Game.mainMenu;

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public void Hold(Keys key) => keys.Add(key);

        public void Release(Keys key) => keys.Remove(key);

        /// <summary>
        /// Down for one frame and up the next, as the menu reads taps on release.
        /// </summary>
        public void Tap(params Keys[] taps)
        {
            foreach (var key in taps)
            {
                Hold(key);
                Frames(1);
                Release(key);
                Frames(1);
            }
        }

        /// <summary>
        /// Draws what the game would show now into a render target and reads it back.
        /// </summary>
        public Color[] Screen()
        {
            var device = Game.GraphicsDevice;
            using (var target = new RenderTarget2D(device, Stuff.resolution.X, Stuff.resolution.Y))
            using (var spriteBatch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                Menu.Draw(spriteBatch);
                device.SetRenderTarget(null);
                var pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        public Color Pixel(Vector2 at) => Screen()[(int)at.Y * Stuff.resolution.X + (int)at.X];
    }
}
