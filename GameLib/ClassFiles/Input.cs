/*
 * Keeps this frame's and last frame's gamepad and keyboard state. Update must run once per frame
 * before the queries, which compare the two snapshots to tell held, just-pressed and
 * just-released.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class Input
    {
        GamePadState gps;
        GamePadState pgps;

        KeyboardState ks;
        KeyboardState pks;

        public void Update()
        {
            pgps = gps;
            gps = GamePad.GetState(PlayerIndex.One);

            pks = ks;
            ks = Keyboard.GetState();
        }

        /// <summary>
        /// True only on the frame the key is released.
        /// </summary>
        public bool KeyTap(Keys k)
        {
            return pks.IsKeyDown(k)  && ks.IsKeyUp(k);
        }
        public bool KeyPress(Keys k)
        {
            return ks.IsKeyDown(k);
        }
        /// <summary>
        /// True only on the frame the key is pressed.
        /// </summary>
        public bool KeyOnPress(Keys k)
        {
            return !pks.IsKeyDown(k) && ks.IsKeyDown(k);
        }

        public bool ButtonTap(Buttons b)
        {
            return pgps.IsButtonDown(b) && gps.IsButtonUp(b);
        }
        public bool ButtonPress(Buttons b)
        {
            return gps.IsButtonDown(b);
        }
        public bool ButtonOnPress(Buttons b)
        {
            return !pgps.IsButtonDown(b) && gps.IsButtonDown(b);
        }

        public Vector2 LeftThumbStick()
        {
            Vector2 v = gps.ThumbSticks.Left;
            // Y is flipped so up is negative, matching screen coordinates.
            return new Vector2(v.X, -v.Y);
        }
        public Vector2 RightThumbStick()
        {
            Vector2 v = gps.ThumbSticks.Right;
            return new Vector2(v.X, -v.Y);
        }

        Vector2 rtsu = Vector2.Zero;

        /// <summary>
        /// Reads the left stick and returns true once when it comes within 0.4 of dir, remembering
        /// dir in rtsu. It stays false for that dir until the stick moves more than 0.4 from rtsu,
        /// which clears it.
        /// </summary>
        public bool RTSUsed(Vector2 dir)
        {
            Vector2 RTS = LeftThumbStick();

            if (Vector2.Distance(RTS, dir) < 0.4f)
            {
                if (rtsu != dir)
                {
                    rtsu = dir;
                    return true;
                }
            }
            else if (Vector2.Distance(RTS, rtsu) > 0.4f)
            {
                rtsu = Vector2.Zero;
            }
            
            return false;

        }
    }
}
