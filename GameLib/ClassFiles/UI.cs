/*
 * Draws two kinds of fill bars, each built from a border sprite and a filling sprite. HealthBar
 * follows a boss part or the player, shows their life ratio and fades out after being made
 * visible. ResourceBar is a vertical bar at a given position, fed a current and a maximum value,
 * with an icon below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace GameLib.ClassFiles
{
    class HealthBar : GameObjectBase
    {
        public float visibility;

        Sprite border;
        Sprite filling;
        BossShipComponent owner;
        Player ownerPlayer;

        float w;


        /// <summary>
        /// Exactly one of owner and ownerPlayer is set; Update and Draw check owner first.
        /// </summary>
        public HealthBar(BossShipComponent owner)
        {
            this.owner = owner;
            Initialize();
        }

        public HealthBar(Player owner)
        {
            ownerPlayer = owner;
            Initialize();
        }

        #region helpers

        void Initialize()
        {
            border = new Sprite();
            filling = new Sprite();

            border.LoadSprite(0, 15, 200);
            filling.LoadSprite(0, 17, 200);
            filling.layer = 0.8f;
            border.layer = 0.85f;
            // The starting width is the full texture width, so the bar eases down from full over
            // the first updates.
            w = filling.source.Width;
            filling.scale = 0.3f;
            border.scale = 0.3f;
            border.color = Color.Black;
        }
        #endregion

        #region methods

        public override void Update(float elaps)
        {
            float percentage;
            if (owner != null)
                percentage = owner.life / owner.maxLife;
            else
                percentage = ownerPlayer.life / ownerPlayer.maxLife;

            // Width eases 10% toward 200 × ratio and trims the filling's source rectangle. Colour
            // runs from red at empty to green at full; e.g. ratio 0.5 gives target width 100 and
            // colour (127, 127, 0).
            w = Stuff.Lerp(w, 200 * percentage, 0.1f);
            filling.source.Width = (int)w;
            filling.color = new Color((byte)((1 - percentage) * 255), (byte)(percentage * 255), 0);

            // Visibility drops by half per second, so after being set to 1 the bar fades out over
            // two seconds.
            if (visibility > 0)
                visibility -= elaps / 2;
            filling.color.A = (byte)(visibility * 255);
            border.color.A = (byte)(visibility * 255);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (visibility > 0)
            {
                Vector2 p;
                // The bar is placed above the owner, with the offset scaled by its sprite.
                if (owner != null)
                    p = owner.ActualPosition + new Vector2(0, -110 * owner.sprite.scale);
                else
                    p = ownerPlayer.position + new Vector2(0, -110 * ownerPlayer.sprite.scale);
                filling.position = p;
                border.position = p;
                filling.Draw(spriteBatch);
                border.Draw(spriteBatch);
            }
        }


        #endregion
    }

    class ResourceBar
    {
        #region private members
        Sprite border;
        Sprite filling;
        Sprite icon;

        float w;

        #endregion

        #region constructors

        public ResourceBar(int iconX, int iconY)
        {
            Initialize();
            icon = new Sprite();
            icon.LoadSprite(iconX, iconY, 100);
            icon.layer = 1;

        }
        #endregion

        #region helpers
        void Initialize()
        {
            border = new Sprite();
            filling = new Sprite();

            border.LoadSprite(0, 15, 200);
            filling.LoadSprite(0, 17, 200);
            filling.layer = 0.8f;
            border.layer = 0.85f;
            w = filling.source.Width;
            filling.scale = 0.3f;
            border.scale = 0.3f;
            // Rotated a quarter turn, so this bar fills vertically.
            filling.rotation = MathHelper.PiOver2;
            border.rotation = filling.rotation;

        }
        #endregion

        #region methods

        public void Update(float curValue, float maxValue)
        {
            float percentage = curValue / maxValue;
            w = Stuff.Lerp(w, 200 * percentage, 0.1f);
            filling.source.Width = (int)w;
            filling.color = new Color((byte)((1 - percentage) * 255), (byte)(percentage * 255), 0);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position)
        {

            filling.position = position;
            border.position = position;
            filling.Draw(spriteBatch);
            border.Draw(spriteBatch);
            // The icon is drawn below the bar, offset by its scale.
            icon.DrawAt(spriteBatch, position + new Vector2(0, 100 * icon.scale));
        }
        #endregion

    }
}
