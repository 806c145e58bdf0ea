using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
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
        readonly SpriteBatch spriteBatch;

        GameRun(Game1 game)
        {
            Game = game;
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys });
            Game.RunOneFrame();
            Stuff.rand = new Random(7);
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
        }

        public MainMenu Menu => Game.mainMenu;

        public static BossShip Boss => MainScene.gameObjects.OfType<BossShip>().Single();

        public static Player Hero => MainScene.gameObjects.OfType<Player>().Single();

        public static List<Bullet> Bullets(bool evil) => MainScene.gameObjects.OfType<Bullet>().Where(b => b.evil == evil).ToList();

        /// <summary>
        /// Frames of 1/60 second, updated, drawn and presented as Game1 does, without waiting for
        /// the clock. Presenting also lets the renderer finish each frame before the game is
        /// disposed.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Menu.Update(1 / 60f);
                Menu.Draw(spriteBatch);
                Game.GraphicsDevice.Present();
            }
        }

        public void Wait(float seconds) => Frames((int)Math.Round(seconds * 60));

        public void Hold(Keys key) => keys.Add(key);

        public void Release(Keys key) => keys.Remove(key);

        /// <summary>
        /// Down for one frame and up the next, as taps are read on release.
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

        public static Color At(Color[] screen, float x, float y) => screen[(int)y * Stuff.resolution.X + (int)x];

        public Color Pixel(float x, float y) => At(Screen(), x, y);
    }
}
