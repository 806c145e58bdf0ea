/*
 * Menu button that takes its animation and screen slot from one index, lerps its scale toward a
 * larger target while selected and back otherwise, and tints switch buttons by their On flag.
 */
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameMenu
{
    class Button
    {
        AnimatedSprite sprite;
        float scale;
        Color baseColor;
        public bool On;
        public bool switchButton;

        /// <summary>
        /// Index 2 gives (10, 14, 3) and index 3 gives 2 + 6*2 = 14, so (14, 14, 3); the rest give
        /// (14, 2 + 6*index), e.g. 1 → 8; each index sits 0.175 screen heights lower.
        /// </summary>
        public Button(int spriteY)
        {
            baseColor = new Color(87, 66, 93);
            sprite = new AnimatedSprite();
            sprite.color = baseColor;
            if (spriteY == 2)
                sprite.SetButtonAnimation(10, 14, 3);
            else if (spriteY == 3)
                sprite.SetButtonAnimation(14, 2 + 6 * (spriteY - 1), 3);
            else
                sprite.SetButtonAnimation(14, 2 + 6 * (spriteY), 3);

            sprite.position = new Vector2(Stuff.resolution.X * 0.8f, Stuff.resolution.Y / 4 + Stuff.resolution.Y * 0.175f * spriteY);

            // Resting scale is read after the sprite is built; selection aims for this plus 0.1.
            scale = sprite.scale;

            On = true;
            switchButton = false;
        }

        public void Update(float elaps, bool selected)
        {
            if (selected)
                sprite.scale = Stuff.Lerp(sprite.scale, scale + 0.1f, 0.1f);
            else
            {
                sprite.scale = Stuff.Lerp(sprite.scale, scale, 0.1f);
                sprite.currentFrame = 0;
            }
            if (switchButton)
            {
                // On adds 40 to green (66 → 106); off adds 40 to red (87 → 127).
                if (On)
                    sprite.color = new Color(baseColor.R, baseColor.G + 40, baseColor.B);
                else
                    sprite.color = new Color(baseColor.R + 40, baseColor.G, baseColor.B);
            }
            sprite.Update(elaps);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch);
        }
    }
}
