/*
 * Static helpers shared by the whole game: content, graphics, random numbers, sound effects,
 * music, screen size and vector math. Initialize must run before any Sprite or game object is
 * created, since they load content and read resolution through it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace GameLib.ClassFiles
{
    public class Stuff
    {
        public static Point resolution;

        public static ContentManager Content;
        public static GraphicsDeviceManager Graphics;
        public static Random rand;

        public static List<SoundEffect> sfx;


        /// <summary>
        /// Defaults to 0, so effects are silent until SetVolume(true).
        /// </summary>
        static float volume;

        public static void Initialize(ContentManager content, GraphicsDeviceManager graphics)
        {
            Content = content;
            Graphics = graphics;

            sfx = new List<SoundEffect>();
            sfx.Add(Content.Load<SoundEffect>("pew"));           // 0
            sfx.Add(Content.Load<SoundEffect>("smallpew"));      // 1
            sfx.Add(Content.Load<SoundEffect>("multipew"));      // 2
            sfx.Add(Content.Load<SoundEffect>("pshh"));          // 3
            sfx.Add(Content.Load<SoundEffect>("explosion"));     // 4

            rand = new Random();

            SetResolution(1280, 720);
        }

        /// <summary>
        /// Plays only for on-screen positions. Pitch is random in [-0.7, 0.7). Pan maps X across the
        /// width to -1..1, so x=640 gives 0, the centre.
        /// </summary>
        public static void PlaySFX(int index, Vector2 position)
        {
            if (OnScreen(position))
            {
                float r = rand.Next(-700, 700);
                r /= 1000.0f;
                float p = position.X / resolution.X * 2.0f - 1.0f;

                // Effects play at 60% of volume.
                sfx[index].Play(volume * 0.6f, r, p);
            }
        }

        public static bool OnScreen(Vector2 position)
        {
            // Strict bounds, so points exactly on an edge count as off screen.
            return position.X > 0 && position.X < resolution.X && position.Y > 0 && position.Y < resolution.Y;
        }


        public static void SetVolume(bool on)
        {
            if (on) volume = 1f;
            else volume = 0f;
        }

        public static void PlayMusic(bool on)
        {
            if (on)
            {
                Song song = Content.Load<Song>("song");
                MediaPlayer.Play(song);
                MediaPlayer.IsRepeating = true;
            }
            else
            {
                MediaPlayer.Stop();
            }
        }

        public static void SetResolution(int x, int y)
        {
            resolution.X = x;
            resolution.Y = y;

            // Applies the size to the back buffer immediately.
            Graphics.PreferredBackBufferWidth = x;
            Graphics.PreferredBackBufferHeight = y;
            Graphics.ApplyChanges();
        }

        public static Vector2 RandomDirection()
        {
            Vector2 result = Vector2.Zero;
            
            // Retries only if both random values are 0, and the result is always unit length.
            while (result == Vector2.Zero)
            {
                result = new Vector2(rand.Next(-10000, 10001), rand.Next(-10000, 10001));
                result = Normalize(result);

            }

            return result;
        }

        public static Vector2 RandomPointOnScreen()
        {
            // Upper bounds are exclusive, so X runs from 0 to 1279 at a width of 1280.
            return new Vector2(rand.Next(0, resolution.X), rand.Next(0, resolution.Y));
        }

        public static float Lerp(float x, float y, float z)
        {
            // z = 0 returns x and z = 1 returns y. Callers pass a fixed z each frame to ease a
            // value part of the way toward a target.
            return (1 - z) * x + (z * y);
        }

        public static Vector2 Lerp(Vector2 x, Vector2 y, float z)
        {
            return new Vector2(Lerp(x.X, y.X, z), Lerp(x.Y, y.Y, z));
        }
        
        public static Vector2 Normalize(Vector2 v)
        {
            // Returns zero for a zero vector instead of dividing by a zero length.
            return v == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(v);
        }
        public static Vector2 VectorFromAim(Vector2 x, Vector2 aim)
        {
            // Unit vector from x toward aim, or zero when they coincide.
            return Normalize(aim - x);
        }

        public static float VectorToAngle(Vector2 v)
        {
            // Angle 0 points down the screen at (0, 1), and AngleToVector is the inverse. For
            // example, (1, 0) gives -π/2, and AngleToVector(-π/2) gives (1, 0).
            return (float)(Math.Atan2(-v.Y, -v.X) + MathHelper.PiOver2);
        }

        public static Vector2 AngleToVector(float a)
        {
            return new Vector2((float)Math.Cos(a + MathHelper.PiOver2), (float)Math.Sin(a + MathHelper.PiOver2));
        }

    }
}
