/*
 * Boss body segment with 15 life. When it has an owner, each frame it turns itself and a
 * connecting arm sprite toward that owner and draws the arm halfway between them, behind both at
 * layer 0.4.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    class BodyPart : BossShipComponent
    {
        Sprite arm;

        public BodyPart(BossShipComponent owner, Vector2 offset, int spriteY, bool mirrored)
            : base(owner, offset, spriteY, mirrored)
        {
            sprite.LoadSprite(1, spriteY * 2, 200);
            SetLife(15);

            if (owner != null)
            {
                arm = new Sprite();
                arm.LoadSprite(8, 1, 200);

                // radius is still 25 here, from the base constructor's 100-pixel default source at
                // scale 0.5, so the arm starts 50 pixels toward the owner.
                Vector2 direction = Stuff.VectorFromAim(ActualPosition, owner.ActualPosition);

                arm.rotation = Stuff.VectorToAngle(direction);
                arm.position = direction * (radius * 2);
                arm.layer = 0.4f;
                sprite.rotation = Stuff.VectorToAngle(direction);
            }
        }

        public override void Update(float elaps)
        {
            base.Update(elaps);
            
            if (owner != null)
            {
                Vector2 direction = Stuff.VectorFromAim(ActualPosition, owner.ActualPosition);

                arm.rotation = Stuff.VectorToAngle(direction);
                arm.position = direction * (Vector2.Distance(ActualPosition, owner.ActualPosition) / 2);
                sprite.rotation = Stuff.VectorToAngle(direction);

            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // base.Draw first sets position to ActualPosition, so arm.position, an offset, lands
            // at the midpoint.
            base.Draw(spriteBatch);
            
            if (owner != null)
            {
                arm.DrawAt(spriteBatch, arm.position + position);
            }
        }
    }
}
