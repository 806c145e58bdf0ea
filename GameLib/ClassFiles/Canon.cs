/*
 * Boss turret on a chained owner. spriteY picks both its sprite row and its CanonType. It fires
 * evil bullets whenever BossShip raises that type's shoot flag, and it keeps an arm sprite
 * stretched toward its owner.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    public class Canon : BossShipComponent
    {
        Sprite arm;
        CanonType canonType;

        public Canon(BossShipComponent owner, Vector2 offset, int spriteY, bool mirrored)
            : base(owner, offset, spriteY, mirrored) 
        {
            arm = new Sprite();
            arm.LoadSprite(8, 0, 100);

            Vector2 direction = Stuff.VectorFromAim(ActualPosition, owner.ActualPosition);

            arm.rotation = Stuff.VectorToAngle(direction);
            // radius is still the base 25 here; it is halved to 12.5 a few lines later.
            arm.position = direction * radius;
            arm.layer = 0.4f;

            canonType = (CanonType)spriteY;
            SetLife(15);

            sprite.LoadSprite(5, spriteY, 100);
            radius *= 0.5f;
            // Above body parts at 0.5 and its own arm at 0.4.
            sprite.layer = 0.6f;
        }

        public override void Update(float elaps)
        {
            if (canonType == CanonType.Aimed)
            {
                sprite.rotation = Stuff.VectorToAngle(Stuff.VectorFromAim(position, Player.PlayerPosition));
            }

            // Dies once its owner is flagged for removal, and shoots before base.Update moves it
            // and tests collisions.
            if(owner.remove) OnDeath();
            Shoot();
            base.Update(elaps);

            if (owner != null)
            {
                Vector2 direction = Stuff.VectorFromAim(ActualPosition, owner.ActualPosition);

                arm.rotation = Stuff.VectorToAngle(direction);
                // Offset from the canon centre: half the distance minus radius, so parts 100
                // pixels apart put the arm 37.5 pixels toward the owner.
                arm.position = direction * ((Vector2.Distance(ActualPosition, owner.ActualPosition) / 2) - radius);

            }
        }

        protected void Shoot()
        {
            switch (canonType)
            {
                case CanonType.Straight:
                    if (BossShip.shootA)
                    {
                        // Straight down the screen, since Y grows downward.
                        Vector2 direction = new Vector2(0, 1);
                        gameObjects.Add(new Bullet(direction, ActualPosition, true));
                        Stuff.PlaySFX(1, position);
                    }

                    break;

                case CanonType.Aimed:

                    if (BossShip.shootB)
                    {
                        Vector2 direction = Stuff.VectorFromAim(position, Player.PlayerPosition);
                        gameObjects.Add(new Bullet(direction, ActualPosition, true));
                        Stuff.PlaySFX(1, position);
                    }

                    break;

                case CanonType.Circle:

                    if (BossShip.shootX)
                    {
                        // Steps of 0.36 radians below 2π give 18 bullets (angles 0 to 6.12) and 18
                        // plays of sound 2 per volley.
                        float rad = 0.36f;

                        for (float r = 0.0f; r < Math.PI * 2; r += rad)
                        {
                            gameObjects.Add(new Bullet(r, ActualPosition, true));
                            Stuff.PlaySFX(2, position);
                        }
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            arm.DrawAt(spriteBatch, arm.position + position);
        }
    }
}
