/*
 * Shared behaviour of boss parts. Each frame a part fades its hurt tint, dies with its owner,
 * moves, tests collisions at ActualPosition and eases toward its owner. Player bullets cost it
 * life, halved while BossShip.Curl is set, and its death leaves five explosion particles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameLib.ClassFiles
{
    /// <summary>
    /// Boss piece chained to an owner. The root, with a null owner, uses position. Others use
    /// followPosition, which eases toward the owner's position plus the scaled offset.
    /// </summary>
    public class BossShipComponent : GameObjectBase
    {
        HealthBar healthBar;

        public BossShipComponent owner;
        protected Vector2 positionOffset;

        public Vector2 ActualPosition
        {
            get
            {
                return owner == null ? position : followPosition;
            }
        }

        Vector2 followPosition;

        public BossShipComponent(BossShipComponent owner, Vector2 offset, int spriteY, bool mirrored)
        {
            if (mirrored)
                sprite.effect = SpriteEffects.FlipHorizontally;

            this.owner = owner;
            positionOffset = offset;
            type = ObjectType.BossShip;
            healthBar = new HealthBar(this);
            // Starting point for the chain before any easing: (640, 216) at 1280x720.
            followPosition = new Vector2(Stuff.resolution.X / 2.0f, Stuff.resolution.Y * 0.3f);
        }

        public override void Update(float elaps)
        {
            HurtColor(elaps);

            // Removal spreads down the chain, because a part dies once it updates after its owner
            // was flagged.
            if(owner != null && owner.remove) OnDeath();

            base.Update(elaps);
            Collisions();

            healthBar.Update(elaps);

            // Closes 30% of the gap each update, so children lag behind. An offset of (100, 0) at
            // sprite scale 0.5 targets 50 pixels right of the owner.
            if (owner != null) followPosition = Stuff.Lerp(followPosition, owner.ActualPosition + (positionOffset * sprite.scale), 0.3f);

            if (BossShip.Curl)
            {
                
              followPosition = Stuff.Lerp(followPosition, BossShip.Position, 0.2f);
            }
        }

        protected override void Collisions()
        {
            if (type != ObjectType.Object && type != ObjectType.Environment && type != ObjectType.Particle)
            {
                int count = gameObjects.Count;

                for (int i = 0; i < count; i++)
                {
                    // Tests from ActualPosition, while other objects are compared by position,
                    // which Draw keeps equal to ActualPosition for parts. The list includes this
                    // part itself, which has no effect in OnCollision.
                    if (Vector2.Distance(ActualPosition, gameObjects[i].position) < (radius + gameObjects[i].radius))
                    {
                        OnCollision(gameObjects[i]);
                    }
                }
            }
        }

        protected override void OnCollision(GameObjectBase subject)
        {
            if (!subject.evil && subject.type == ObjectType.Bullet)
            {
                Hurt(subject);
                subject.OnDeath();
                
            }

            base.OnCollision(subject);
        }

        public override void Hurt(GameObjectBase attacker)
        {
            float oLife = life;

            // While curling, damage is halved through the float overload, so a 1-damage bullet
            // costs 0.5.
            if (BossShip.Curl) base.Hurt(attacker.damage * 0.5f);
            else
                base.Hurt(attacker);

            // Shows the bar only when this hit actually lowered life.
            if (life < oLife) healthBar.visibility = 1.0f;

            Stuff.PlaySFX(3, ActualPosition);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Syncs position so that drawing, arms and other objects' collision tests see the
            // eased location.
            position = ActualPosition;
            base.Draw(spriteBatch);
            healthBar.Draw(spriteBatch);
        }

        public override void OnDeath()
        {
            for (int i = 0; i < 5; i++)
            {
                gameObjects.Add(new ExplosionParticle(position));
            }

            Stuff.PlaySFX(4, ActualPosition);
            
            base.OnDeath();
        }

    }
}
