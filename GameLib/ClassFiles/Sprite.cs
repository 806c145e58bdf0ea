/*
 * Draw state for one image from a texture. Every new Sprite loads the SpriteSheet texture, and
 * LoadSprite picks a square from its 100-pixel grid, pivoted at the centre.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class Sprite
    {
        public Texture2D texture;
        public float rotation;
        public float scale;
        public float layer;
        public Vector2 position;
        public Vector2 origin;
        public Color color;

        public Rectangle source;
        public SpriteEffects effect;

        public Sprite()
        {
            LoadContent("SpriteSheet");
        }

        public void LoadContent(string assetName)
        {
            texture = Stuff.Content.Load<Texture2D>("Sprites\\" + assetName);
            // Resets source, pivot and look to the defaults for any asset.
            source = new Rectangle(0, 0, 100, 100);
            origin = new Vector2(source.Width / 2.0f, source.Height / 2.0f);
            scale = 0.5f;
            layer = 0.5f;
            color = Color.White;
            rotation = 0f;
            effect = SpriteEffects.None;
        }

        public void LoadSprite(int x, int y, int size)
        {
            int s = 100;
            // Cell x, y at 100 pixels each, so LoadSprite(8, 1, 200) gives (800, 100, 200, 200)
            // with origin (100, 100).
            source = new Rectangle(x * s, y * s, size, size);
            origin = new Vector2(source.Width / 2.0f, source.Height / 2.0f);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, source, color, rotation, origin, scale, effect, layer);
        }

        public void DrawAt(SpriteBatch spriteBatch, Vector2 pos)
        {
            // Draws at pos without changing position, for child sprites drawn at an offset.
            spriteBatch.Draw(texture, pos, source, color, rotation, origin, scale, effect, layer);
        }
    }
}
