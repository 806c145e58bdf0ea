/*
 * Runs the human-controlled boss: pad or keyboard input moves it and fires three cannon types,
 * each limited by its own recharging Ammo meter drawn as a ResourceBar. The body and cannons are
 * built at construction from config.txt as mirrored left and right pairs. Static fields publish
 * the boss's state to other classes: the shoot flags last one update, Curl stops ammo being spent,
 * and Player reads Dead and raises Points.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameLib.ClassFiles
{
    internal class Ammo
    {
        Vector2 position;
        ResourceBar ammoBar;

        float cooldown;
        float cooldownTimer;

        int maxAmmo;
        public Ammo(int maxAmmo, float cooldown, Vector2 position, CanonType canon)
        {
            this.position = position;
            this.cooldown = cooldown;

            this.maxAmmo = maxAmmo;

            // Icon column 5; the row is the canon type's value, 0 to 2.
            ammoBar = new ResourceBar(5, (int)canon);
        }

        public void Update(float elaps)
        {
            if (cooldownTimer < cooldown)
            {
                cooldownTimer += elaps;
            }
            else
                cooldownTimer = cooldown;

            ammoBar.Update(cooldownTimer, cooldown);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            ammoBar.Draw(spriteBatch, position);
        }

        /// <summary>
        /// Spends cooldown / maxAmmo when the timer is strictly above that cost. With maxAmmo 10
        /// and cooldown 10 each shot costs 1, so a full meter gives nine shots back to back. The
        /// circle meter (2, 5) costs 2.5 per shot and gives one. Refuses while curled.
        /// </summary>
        public bool UseAmmo()
        {
            if (BossShip.Curl) return false;

            var ammoNeed = cooldown / maxAmmo;
            if (cooldownTimer > ammoNeed)
            {
                cooldownTimer -= ammoNeed;
                return true;
            }
            else
            {
                if (cooldownTimer < 0)
                    cooldownTimer = 0;
                return false;
            }
        }
    }
    public class BossShip : BossShipComponent
    {
        public static bool Dead;
        public static int Points;
        public static Vector2 Position;
        public static bool Curl;


        public static bool shootA, shootB, shootX;

        Ammo ammoA, ammoB, ammoX;

        public BossShip()
            : base(null, Vector2.Zero, 0, false)
        {
            sprite.LoadSprite(3, 0, 200);
            shootA = false;
            shootB = false;
            shootX = false;

            ammoA = new Ammo(10, 10, new Vector2(Stuff.resolution.X * .45f, Stuff.resolution.Y * 0.05f), CanonType.Straight);
            ammoB = new Ammo(10, 10, new Vector2(Stuff.resolution.X * .5f, Stuff.resolution.Y * 0.05f), CanonType.Aimed);
            ammoX = new Ammo(2, 5, new Vector2(Stuff.resolution.X * .55f, Stuff.resolution.Y * 0.05f), CanonType.Circle);

            SetLife(20);
            type = ObjectType.BossShip;
            speed = 200;
            evil = true;

            LoadConfig();
            position = new Vector2(Stuff.resolution.X / 2f, Stuff.resolution.Y * 0.3f);

            Dead = false;


        }

        /// <summary>
        /// A line 'b,x,y,n,f' adds a body part at (x, y) and a mirrored one at (-x, y); when f is
        /// 1, later parts attach to this pair. A line 'c,x,y,n' adds a mirrored cannon pair on the
        /// current parents. Short lines or non-numeric fields throw.
        /// </summary>
        void LoadConfig()
        {
            StreamReader sr = new StreamReader("config.txt");

            int lastParts = 0;

            BossShipComponent p1 = this;
            BossShipComponent p2 = this;

            // Rises by 0.001 per line, whether or not the line matched, so later parts draw above
            // earlier ones. The mirrored copy gets 0.0005 more so the two sides differ in depth.
            float layer = 0;

            while (!sr.EndOfStream)
            {
                String s = sr.ReadLine();
                String[] sa = s.Split(',');

                if (sa[0] == "b")
                {
                    gameObjects.Add(new BodyPart(p1, new Vector2(int.Parse(sa[1]), int.Parse(sa[2])), int.Parse(sa[3]), false));
                    gameObjects.Last().sprite.layer += layer;
                    gameObjects.Add(new BodyPart(p2, new Vector2(-int.Parse(sa[1]), int.Parse(sa[2])), int.Parse(sa[3]), true));
                    gameObjects.Last().sprite.layer += layer + 0.0005f;

                    lastParts = gameObjects.Count - 2;
                    if (sa[4] == "1")
                    {
                        p1 = (BossShipComponent)gameObjects[lastParts];
                        p2 = (BossShipComponent)gameObjects[lastParts + 1];
                    }
                }
                else if (sa[0] == "c")
                {
                    gameObjects.Add(new Canon(p1, new Vector2(int.Parse(sa[1]), int.Parse(sa[2])), int.Parse(sa[3]), false));
                    gameObjects.Last().sprite.layer += layer;
                    gameObjects.Add(new Canon(p2, new Vector2(-int.Parse(sa[1]), int.Parse(sa[2])), int.Parse(sa[3]), true));
                    gameObjects.Last().sprite.layer += layer + 0.0005f;
                }
                layer += 0.001f;
            }

            sr.Close();
        }

        /// <summary>
        /// The flags are cleared before Controls can set them, so each lasts one update. Position
        /// is published after KeepOnScreen, so readers see the clamped value.
        /// </summary>
        public override void Update(float elaps)
        {
            shootA = false;
            shootB = false;
            shootX = false;

            ammoA.Update(elaps);
            ammoB.Update(elaps);
            ammoX.Update(elaps);

            Controls();
            base.Update(elaps);
            KeepOnScreen();
            Position = position;



        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            ammoA.Draw(spriteBatch);
            ammoB.Draw(spriteBatch);
            ammoX.Draw(spriteBatch);
        }

        void Controls()
        {
            Vector2 v = input.LeftThumbStick();


            if (input.KeyPress(Keys.Left))
                v.X--;
            if (input.KeyPress(Keys.Up))
                v.Y--;
            if (input.KeyPress(Keys.Right))
                v.X++;
            if (input.KeyPress(Keys.Down))
                v.Y++;

            // Eases 5% of the remaining gap toward the input each update. Stick and keys add
            // together, so the input can exceed unit length.
            direction = Stuff.Lerp(direction, v, 0.05f);

            if (input.ButtonTap(Buttons.A) || input.KeyTap(Keys.A))
            {
                if(ammoA.UseAmmo())
                shootA = true;
            }

            if (input.ButtonTap(Buttons.B) || input.KeyTap(Keys.S))
            {
                if(ammoB.UseAmmo())
                shootB = true;
            }

            if (input.ButtonTap(Buttons.X) || input.KeyTap(Keys.D))
            {
                if(ammoX.UseAmmo())
                shootX = true;
            }
            // Curl is set after the shot checks, so UseAmmo in this update still sees the previous
            // update's Curl. It is true only while Y or W is held.
            Curl = false;
            if (input.ButtonPress(Buttons.Y) || input.KeyPress(Keys.W))
            {
                Curl = true;
            }
        }

        public override void OnDeath()
        {
            Dead = true;
            base.OnDeath();
        }
    }
}
