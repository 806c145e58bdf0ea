/*
 * Base for everything in the scene. It shares MainScene's object list and input, moves by speed
 * along direction plus a decaying push, and advances its animated sprite. Subclasses get
 * circle-overlap collision, screen-edge handling, damage and a red hurt tint, and OnDeath only
 * flags the object for MainScene to remove.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    public class GameObjectBase
    {
        public AnimatedSprite sprite;
        protected List<GameObjectBase> gameObjects;
        protected Input input;

        public Vector2 position;
        public Vector2 direction;
        public Vector2 pushDirection;

        public float speed;
        public float radius;
        public float life;
        public float maxLife;
        public float damage;

        public bool remove;
        public bool evil;

        public ObjectType type;

        protected float damageRed;

        protected void SetLife(float amount)
        {
            maxLife = amount;
            life = maxLife;
        }

        public GameObjectBase()
        {
            // Reads MainScene statics, so a MainScene must exist before any object is built.
            gameObjects = MainScene.gameObjects;
            input = MainScene.input;
            
            sprite = new AnimatedSprite();
            // The default 100-pixel source at scale 0.5 gives a radius of 25.
            radius = sprite.source.Width * sprite.scale / 2.0f;
            position = Vector2.Zero;
            direction = Vector2.Zero;
            speed = 0.0f;
            type = ObjectType.Environment;
            SetLife(1);
            damage = 0;
        }

        public virtual void Update(float elaps)
        {
            // Dying only sets remove, so the object still moves and animates this frame.
            if (life <= 0) OnDeath();

            // Both vectors are scaled by speed, so an object with speed 0 ignores pushes.
            position += (elaps * speed * direction) + (elaps * speed * pushDirection);
            // Keeps 90% of the push per update, so the decay depends on frame rate.
            pushDirection = Stuff.Lerp(pushDirection, Vector2.Zero, 0.1f);
            sprite.Update(elaps);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            sprite.position = position;
            sprite.Draw(spriteBatch);
        }

        public virtual void OnDeath()
        {
            remove = true;
        }

        /// <summary>
        /// Clamps and bounces on only the first edge found per call, checked in the order left,
        /// top, right, bottom.
        /// </summary>
        protected void KeepOnScreen()
        {
            if(position.X < 0) 
            {
                position.X = 0;
                direction.X *= -1;
            }
            else if(position.Y < 0)
            {
                position.Y = 0;
                direction.Y *= -1;
            }
            else if(position.X > Stuff.resolution.X)
            {
                position.X = Stuff.resolution.X;
                direction.X *= -1;
            }
            else if (position.Y > Stuff.resolution.Y)
            {
                position.Y = Stuff.resolution.Y;
                direction.Y *= -1;

            }
        }

        protected void KillOffscreen()
        {
            if (position.X < 0 || position.Y < 0 || position.X > Stuff.resolution.X || position.Y > Stuff.resolution.Y)
                OnDeath();
        }

        /// <summary>
        /// Objects added during the loop wait until the next call. The object itself is in the
        /// list, so OnCollision also receives this.
        /// </summary>
        protected virtual void Collisions()
        {
            if (type != ObjectType.Object && type != ObjectType.Environment && type != ObjectType.Particle)
            {
                int count = gameObjects.Count;

                for (int i = 0; i < count; i++)
                {
                    if (Vector2.Distance(position, gameObjects[i].position) < (radius + gameObjects[i].radius))
                    {
                        OnCollision(gameObjects[i]);
                    }
                }
            }
        }

        protected virtual void OnCollision(GameObjectBase subject)
        { }

        public virtual void Hurt(GameObjectBase attacker)
        {
            life -= attacker.damage;
            damageRed = 1;
        }

        public virtual void Hurt(float damage)
        {
            life -= damage;
            damageRed = 1;
        }

        /// <summary>
        /// Fades from full red back to white over 0.5 s. damageRed drops 2 per second, so 0.25 s
        /// after a hit G and B are 127.
        /// </summary>
        protected void HurtColor(float elaps)
        {
            if (damageRed > 0)
            {
                damageRed = Math.Max(0, damageRed - elaps * 2.0f);
                sprite.color.R = 255;
                sprite.color.G = (byte)(255 * (1.0f - damageRed));
                sprite.color.B = (byte)(255 * (1.0f - damageRed));
            }
            else
            {
                sprite.color.R = 255;
                sprite.color.G = 255;
                sprite.color.B = 255;
                damageRed = 0;
            }
        }

    }
}
