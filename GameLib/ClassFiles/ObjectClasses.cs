/*
 * Defines the object-type tags and two self-moving objects. One is a background sprite that drifts
 * down and recycles above the screen; the other is a power-up of random kind that falls until it
 * passes the bottom.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    public enum CanonType
    {
        Straight,
        Aimed,
        Circle
    }

    public enum ObjectType
    {
        PowerUp,
        BossShip,
        Object,
        Enemy,
        Environment,
        Bullet,
        Particle
    }

    internal class BackgroundElement : GameObjectBase
    {


        #region constructors
        public BackgroundElement()
        {
            Initialize();
        }
        #endregion

        #region helpers
        void Initialize()
        {
            sprite.LoadSprite(8, 3, 100);
            sprite.color.A = (byte)Stuff.rand.Next(50, 100);
            // Direction X is -0.1 to 0.1 and Y is 0.1 to 0.99. Scale and layer grow with Y, so
            // faster elements are larger and drawn higher; for Y 0.5, scale is 0.15 and layer
            // 0.05.
            direction = new Vector2(Stuff.rand.Next(-10, 11), Stuff.rand.Next(10, 100));
            direction /= 100;
            sprite.scale = direction.Y * 0.3f;
            sprite.layer = 0.1f * direction.Y;
            speed = 100;

            position = Stuff.RandomPointOnScreen();
        }



        #endregion

        #region methods
        public override void Update(float elaps)
        {
            if (position.Y > Stuff.resolution.Y + radius * 2)
            {
                // It is re-randomised, then moved up one screen height so it re-enters from above.
                Initialize();

                position.Y -= Stuff.resolution.Y;
            }

            base.Update(elaps);
        }

        #endregion
    }

    public class PowerUp : GameObjectBase
    {
        public PowerUpType poweruptype;
        public PowerUp()
        {
            // Picks one of the three PowerUpType values; its sprite row is 1 plus that value.
            int i = Stuff.rand.Next(0, 3);
            poweruptype = (PowerUpType)i;
            sprite.LoadSprite(0, 1 + i, 100);

            position = Stuff.RandomPointOnScreen() + new Vector2(0, -Stuff.resolution.Y);
            direction = new Vector2(0, 1);

            speed = 70;
            type = ObjectType.PowerUp;
            sprite.layer = 0.8f;
        }

        public override void Update(float elaps)
        {
            if (position.Y > Stuff.resolution.Y)
                OnDeath();
            base.Update(elaps);
        }

    }
}
