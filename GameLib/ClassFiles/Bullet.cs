/*
 * Projectile for both sides. evil decides its colour, speed and which targets it can hit; it flies
 * in a straight line and dies after 10 seconds, off screen or on a hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    class Bullet : GameObjectBase
    {
        protected float time;

        void Initialize(Vector2 direction, Vector2 position, bool evil)
        {
            // Loops six 100-pixel frames from column 7, and layer 0.85 draws it above ships and
            // parts.
            sprite.SetAnimation(7, 0, 6, 100);
            sprite.layer = 0.85f;

            radius = 17;
           
            if (!evil)
            {
                // Random green tints for player shots. Random.Next excludes the upper bound, so a
                // channel reaches 254 at most.
                sprite.color = new Color(Stuff.rand.Next(30, 70), Stuff.rand.Next(150, 255), Stuff.rand.Next(30, 70));
                speed = 150;
            }
            else
            {
                sprite.color = new Color(Stuff.rand.Next(100, 255), Stuff.rand.Next(0, 40), Stuff.rand.Next(0, 40));
                speed = 75;
            }

            this.position = position; 
            this.direction = direction;
            // Lifetime in seconds, counted down by Update.
            time = 10;
            this.evil = evil;

            type = ObjectType.Bullet;
            damage = 1;
        }
        public Bullet(float rotation, Vector2 position, bool evil)
        {
            // Angle 0 means straight down; see Stuff.AngleToVector.
            Initialize(Stuff.AngleToVector(rotation), position, evil);
        }

        public Bullet(Vector2 direction, Vector2 position, bool evil)
        {
            Initialize(direction, position, evil);
        }

        public override void Update(float elaps)
        {
            base.Update(elaps);
            time -= elaps;

            if (time < 0)
            {
                OnDeath();
            }

            // Kills the bullet on leaving the screen even before its time runs out.
            KillOffscreen();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        protected override void OnCollision(GameObjectBase subject)
        {
            // Player bullets hurt only boss parts and evil ones only enemies, while any bullet
            // hits Environment. Other types fall through untouched.
            switch (subject.type)
            { 
                case ObjectType.BossShip:

                    if (!evil)
                    {
                        subject.Hurt(this);
                        OnDeath();
                    }
                    break;

                case ObjectType.Object:
                    break;

                case ObjectType.Enemy:

                    if (evil)
                    {
                        subject.Hurt(this);
                        OnDeath();
                    } 
                    break;

                case ObjectType.Environment:

                    subject.Hurt(this);
                    OnDeath();
                    break;
            }
        }
    }
}
