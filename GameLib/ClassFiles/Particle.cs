/*
 * Short-lived visual effects. Particle counts time down to death while shrinking the sprite in
 * step with the time left, and the two subclasses set position, colour, lifetime and motion.
 */
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class Particle : GameObjectBase
    {
        protected float time;
        protected float maxTime;

        protected float scale;

        public Particle()
        {
            sprite.rotation = Stuff.VectorToAngle(direction);
        }

        public override void Update(float elaps)
        {
            time -= elaps;

            if (time <= 0.001f)
            {
                OnDeath();
            }
            else
                sprite.scale = Stuff.Lerp(sprite.scale, time / maxTime * scale, 0.2f);

            base.Update(elaps);
        }
    }

    public class ExplosionParticle : Particle
    {
        public ExplosionParticle(Vector2 position)
        {
            // Scatters the particle up to about 64 by 36 pixels right of and below the given
            // point.
            this.position = position + (Stuff.RandomPointOnScreen() * 0.05f);

            sprite.LoadSprite(10, 2, 400);
            int colorIntensity = Stuff.rand.Next(150, 255);
            sprite.color = new Color(colorIntensity, colorIntensity, colorIntensity, Stuff.rand.Next(150, 255));
            
            // Gives a lifetime of 0.15 to about 0.5 seconds.
            maxTime = Stuff.rand.Next(600, 2000);
            maxTime /= 4000.0f;
            time = maxTime;

            scale = 0.75f;

            // Random angle within ±3.6 radians.
            sprite.rotation = Stuff.rand.Next(-3600, 3601);
            sprite.rotation /= 1000.0f;

            // Starts at 0, so the particle grows in before shrinking.
            sprite.scale = 0;
        }
    }

    public class BubbleParticle : Particle
    {
        public BubbleParticle(GameObjectBase subject, Vector2 impactObjectPosition)
        {
            float turner = Stuff.rand.Next(-1000, 1001);
            turner /= 1000.0f;

            // Points away from the impact, plus a unit vector within 1 radian of straight down.
            // The sum is not normalised.
            direction = Stuff.VectorFromAim(impactObjectPosition, subject.position) + Stuff.AngleToVector(turner);
            position = subject.position;

            // Gives a lifetime of 1.2 to about 4 seconds.
            maxTime = Stuff.rand.Next(600, 2000);
            maxTime /= 500.0f;
            time = maxTime;

            speed = Stuff.rand.Next(10, 100);

            sprite.SetAnimation(7, 0, 6, 100);
            scale = sprite.scale / 2;

            if (subject.evil)
                sprite.color = new Color(Stuff.rand.Next(100, 255), Stuff.rand.Next(0, 60), Stuff.rand.Next(0, 60));
            else
                sprite.color = new Color(Stuff.rand.Next(0, 70), Stuff.rand.Next(100, 255), Stuff.rand.Next(0, 70));

            sprite.rotation = Stuff.VectorToAngle(direction);

        }
    }
}
