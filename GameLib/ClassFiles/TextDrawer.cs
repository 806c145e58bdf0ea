/*
 * Shows short-lived text messages. AddMessage queues text at a screen position, Update ages each
 * message and drops it once its one second runs out, and Draw renders it in black, fading with the
 * time left. Initialize must run first, since it creates the list and loads the font.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace GameLib.ClassFiles
{
    class MSG
    {
        public string message;
        public Vector2 position;
        
        public float time;

        public MSG(string message, Vector2 position)
        {
            this.message = message;
            this.position = position;
            time = 1;
        }

        public void Update(float elaps)
        {
            time -= elaps;
        }

    }
    public class TextDrawer
    {
        static SpriteFont font;

        static List<MSG> messages;

        public static void Initialize()
        {
            font = Stuff.Content.Load<SpriteFont>("Font");
            messages = new List<MSG>();
        }

        public static void AddMessage(string message, Vector2 position)
        {
            messages.Add(new MSG(message, position));
        }
        #region methods

        public static void Update(float elaps)
        {
            int cnt = messages.Count;
            for (int i = 0; i < cnt; i++)
            {
                messages[i].Update(elaps);
                // After a removal the index and count step back, so the message that moved into
                // slot i is not skipped.
                if (messages[i].time < 0)
                {
                    messages.RemoveAt(i);
                    i--;
                    cnt--;
                }
            }
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            int cnt = messages.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Alpha is time × 255, e.g. 0.5 seconds left gives 127.
                spriteBatch.DrawString(font, messages[i].message, messages[i].position,
                    new Color(0, 0, 0, (int)(byte)(messages[i].time * 255)));
            }
        }
        #endregion
    }
}
