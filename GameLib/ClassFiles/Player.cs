/*
 * Drives the computer-controlled player ship that fights the boss. Each update it fires on a 0.3
 * second timer, checks collisions, then steers toward a home zone and a chosen target, or upward
 * once the boss is dead. Collisions sets the avoiding flag that Movement reads, so their order
 * matters. Dying spawns particles, scores for the boss and respawns the same object below the
 * screen until its extra lives run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameLib.ClassFiles
{
    public enum PowerUpType
    {
        Bullets,
        Health,
        OneUp
    }
    public class Player : NpcBase
    {
        public static Vector2 PlayerPosition;

        public static bool Incoming;
        public static bool Dead;

        int level;
        int extraLives;

        HealthBar healthBar;

        bool avoiding;

        float shootTimer;
        float targetSwitchTimer;
        float targetY;

        GameObjectBase target;


        Sprite extralivessprite;

        public Player()
        {
            Initialize(false);
        }

        void Initialize(bool respawn)
        {
            Incoming = true;
            Dead = false;

            SetLife(10);
            healthBar = new HealthBar(this);

            speed = 300;
            // Starts six screen heights below, or two when respawning, so the ship flies in;
            // Incoming stays true until it crosses the bottom edge.
            float positionY = Stuff.resolution.Y * 6;
            if (respawn)
                positionY = Stuff.resolution.Y * 2;

            position = new Vector2(Stuff.resolution.X / 2f, positionY);
            direction = Vector2.Zero;


            sprite.layer = 0.7f;
            sprite.rotation = (float)Math.PI;

            // Above the 5 second switch limit, so Movement picks a target on its first update.
            targetSwitchTimer = 20;

            level = 1;

            // Each respawn costs a life. Starting from 2, the third death marks the ship removed
            // and Dead.
            if (respawn)
            {
                extraLives--;
                if (extraLives < 0)
                {
                    remove = true;
                    Incoming = false;
                    Dead = true;
                }


            }
            else
                extraLives = 2;

            extralivessprite = new Sprite();
            extralivessprite.LoadSprite(0, 3, 100);
            extralivessprite.layer = 1;

        }

        public override void Update(float elaps)
        {
            HurtColor(elaps);
            avoiding = false;
            targetSwitchTimer += elaps;
            shootTimer += elaps;

            if (shootTimer > 0.3f)
            {
                Shoot();
            }


            base.Update(elaps);

            Collisions();
            Movement();

            PlayerPosition = position;
            healthBar.Update(elaps);

            if (Incoming && position.Y < Stuff.resolution.Y)
                Incoming = false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            healthBar.Draw(spriteBatch);

            // One icon per extra life, spaced 5% of the screen width apart near the bottom.
            for (int i = 1; i < extraLives + 1; i++)
            {
                extralivessprite.DrawAt(spriteBatch, new Vector2(i * Stuff.resolution.X * 0.05f, Stuff.resolution.Y * 0.9f));
            }

        }

        /// <summary>
        /// Reinitialises as a respawn and counts the kill toward BossShip.Points; health and weapon
        /// level reset.
        /// </summary>
        public override void OnDeath()
        {
            for (int i = 0; i < 50; i++)
            {
                gameObjects.Add(new ExplosionParticle(position));
            }
            BossShip.Points++;
            Initialize(true);
            Stuff.PlaySFX(4, position);
        }

        protected override void Collisions()
        {

            if (type == ObjectType.Object || type == ObjectType.Environment || type == ObjectType.Particle)
                return;

            // The count is read once, so particles added by OnCollision during the loop are not
            // checked until the next update.
            int cnt = gameObjects.Count;

            for (int i = 0; i < cnt; i++)
            {
                float dist = Vector2.Distance(position, gameObjects[i].position);

                //for others
                if (dist < gameObjects[i].radius)
                {
                    OnCollision(gameObjects[i]);
                }

                //for bullets
                if (gameObjects[i].evil && gameObjects[i].type == ObjectType.Bullet && dist < radius + gameObjects[i].radius * 3)
                {
                    // Dodge range is own radius plus three times the bullet's radius.
                    AvoidBullet(gameObjects[i]);

                }

            }
        }

        void Movement()
        {
            // Once the boss is gone, the ship steers gradually upward.
            if (BossShip.Dead)
            {
                direction = Stuff.Lerp(direction, new Vector2(0, -1), 0.1f);
            }
            else
            {
                // The home zone is 80% down the screen with X clamped to 30–70% of the width.
                // Farther than 100 pixels away the ship steers there; otherwise it slows.
                float playerY = Stuff.resolution.Y * 0.8f;
                float playerX = MathHelper.Clamp(position.X, Stuff.resolution.X * 0.3f, Stuff.resolution.X * 0.7f);

                if (Vector2.Distance(position, new Vector2(playerX, playerY)) > 100)
                    direction = Stuff.Lerp(direction, Stuff.VectorFromAim(position, new Vector2(playerX, playerY)), 0.05f);
                else
                    direction = Stuff.Lerp(direction, Vector2.Zero, 0.1f);


                // Aims at the target's X at the stored random height, while power-ups are chased
                // at their own height. This runs after the home steering, so both pulls blend, and
                // it is skipped while dodging.
                if (target != null && !avoiding)
                {
                    Vector2 p = new Vector2(target.position.X, targetY);

                    if (target.type == ObjectType.PowerUp)
                        p.Y = target.position.Y;

                    if (Vector2.Distance(position, p) > radius)
                        direction = Stuff.Lerp(direction, Stuff.VectorFromAim(position, p), 0.1f);
                }
                // Retargets every 5 seconds or when the target is removed. Live boss ships are
                // gathered, but the first on-screen power-up wins and ends the scan. If neither is
                // found, the old target is kept.
                if (targetSwitchTimer > 5 || (target != null && target.remove))
                {
                    targetSwitchTimer = 0;


                    List<int> enemiesIds = new List<int>();

                    int cnt = gameObjects.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        if (!gameObjects[i].remove && gameObjects[i].type == ObjectType.BossShip)
                        {
                            enemiesIds.Add(i);
                        }

                        //an on-screen powerup takes priority

                        else if (!gameObjects[i].remove && gameObjects[i].type == ObjectType.PowerUp && Stuff.OnScreen(gameObjects[i].position))
                        {
                            enemiesIds.Clear();
                            target = gameObjects[i];
                            break;
                        }

                    }
                    if (enemiesIds.Count > 0)
                    {
                        target = gameObjects[enemiesIds[Stuff.rand.Next(0, enemiesIds.Count)]];
                        // A random height between 50% and 90% of the screen, e.g. 360 to 647 for a
                        // 720 pixel height.
                        targetY = Stuff.rand.Next((int)(Stuff.resolution.Y * 0.5f), (int)(Stuff.resolution.Y * 0.9f));
                    }

                }
            }

        }

        void AvoidBullet(GameObjectBase subject)
        {

            // Eases the push direction away from the bullet; avoiding blocks target steering in
            // this update's Movement.
            pushDirection = Stuff.Lerp(pushDirection, Stuff.VectorFromAim(subject.position, position), 0.1f);
            avoiding = true;
        }

        protected override void OnCollision(GameObjectBase subject)
        {


            if (subject.evil && subject.type == ObjectType.Bullet)
            {
                subject.OnDeath();
                Hurt(subject);
            }
            else if (subject.type == ObjectType.PowerUp)
            {
                // Weapon level caps at 4. Health refills to maxLife and shows the bar.
                switch (((PowerUp)subject).poweruptype)
                {
                    case PowerUpType.Bullets:
                        if (level < 4) level++;
                        break;
                    case PowerUpType.Health:
                        life = maxLife;
                        healthBar.visibility = 1;
                        break;
                    case PowerUpType.OneUp:
                        extraLives++;
                        break;
                }

                subject.OnDeath();



                for (int i = 0; i < 5; i++)
                {
                    gameObjects.Add(new ExplosionParticle(position));
                    gameObjects.Last().sprite.LoadSprite(6, 8, 400);
                }
            }
            base.OnCollision(subject);
        }

        void Shoot()
        {
            // Bullets per level: 1 fires a single shot, 2 a pair 10 pixels to each side, 3 a
            // spread of ±0.1 radians, and 4 or more both pairs with the outer ones angled.
            float dir = (float)Math.PI;
            if (level == 1)
            {
                gameObjects.Add(new Bullet(dir, position, false));
            }
            else if (level == 2)
            {
                gameObjects.Add(new Bullet(dir, position + new Vector2(-10, 0), false));
                gameObjects.Add(new Bullet(dir, position + new Vector2(10, 0), false));
            }
            else if (level == 3)
            {

                gameObjects.Add(new Bullet(dir, position, false));
                gameObjects.Add(new Bullet(dir + 0.1f, position, false));
                gameObjects.Add(new Bullet(dir - 0.1f, position, false));

            }
            else
            {
                gameObjects.Add(new Bullet(dir, position + new Vector2(-10, 0), false));
                gameObjects.Add(new Bullet(dir, position + new Vector2(10, 0), false));

                gameObjects.Add(new Bullet(dir + 0.1f, position + new Vector2(10, 0), false));
                gameObjects.Add(new Bullet(dir - 0.1f, position + new Vector2(-10, 0), false));

            }

            Stuff.PlaySFX(0, position);
            shootTimer = 0;

        }

        public override void Hurt(GameObjectBase attacker)
        {
            healthBar.visibility = 1;
            base.Hurt(attacker);
            Stuff.PlaySFX(3, position);
        }
    }
}
