/*
 * These tests check a round started by Enter on the first button. They read the shared static
 * MainScene.gameObjects list and the static BossShip and Player properties directly. To force a
 * case, they add bullets or particles to that list or set fields such as life and position. Each
 * test gets a fresh Game1 from GameRun.Play, and GameRun seeds Stuff.rand with 7 so that random
 * choices repeat between runs.
 */
using System.IO;
using System.Linq;
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class RoundTests
    {
        /// <summary>
        /// Spread is the largest distance from the boss centre to any of its components, so it
        /// shrinks when the boss curls.
        /// </summary>
        static float Spread() => MainScene.gameObjects.OfType<BossShipComponent>().Max(p => Vector2.Distance(p.ActualPosition, BossShip.Position));

        [Fact]
        public void EnterOnTheFirstButtonStartsARoundWithTheBossFromConfig()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                // There is one central component plus a mirrored pair for each config line, so a
                // three-line config gives 7 components.
                Assert.Equal(1 + 2 * File.ReadAllLines("config.txt").Length, MainScene.gameObjects.OfType<BossShipComponent>().Count());
                Assert.Single(MainScene.gameObjects.OfType<Player>());
                Assert.Equal(20, MainScene.gameObjects.OfType<BackgroundElement>().Count());
                Assert.True(Vector2.Distance(new Vector2(640, 216), BossShip.Position) < 0.01f);
            });
        }

        [Fact]
        public void ArrowKeysSteerTheBossEasedAndOnScreenWithItsPartsFollowing()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(1);
                var part = MainScene.gameObjects.OfType<BodyPart>().First();
                float partX = part.ActualPosition.X;

                run.Hold(Keys.Left);
                run.Frames(1);
                // After one frame of holding Left, the boss has moved only 0.1 to 1 pixel. This
                // shows the movement eases in rather than jumping to full speed.
                Assert.InRange(640 - BossShip.Position.X, 0.1f, 1);
                run.Wait(1);
                // After another second the boss is more than 100 pixels left of its start, and the
                // part has followed by more than 80 pixels.
                Assert.True(BossShip.Position.X < 540);
                Assert.True(part.ActualPosition.X < partX - 80);
                run.Wait(4);
                // Four seconds later the boss has reached the left edge and stays within 40 pixels
                // of it.
                Assert.InRange(BossShip.Position.X, 0, 40);
            });
        }

        [Fact]
        public void CannonsFireStraightAimedAndRingWhileTheirAmmoLasts()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(3);
                // The hero is moved far to the left and low on the screen, so an aimed shot points
                // clearly away from straight down.
                GameRun.Hero.position = new Vector2(100, 650);
                // Fired returns the boss bullets that appear after a tap and one more frame, by
                // comparing against the list taken before the tap.
                Bullet[] Fired(Keys key)
                {
                    var before = GameRun.Bullets(true);
                    run.Tap(key);
                    run.Frames(1);
                    return GameRun.Bullets(true).Except(before).ToArray();
                }

                var straight = Fired(Keys.A);
                Assert.Equal(2, straight.Length);
                // A fires two bullets that point straight down.
                Assert.All(straight, b => Assert.Equal(new Vector2(0, 1), b.direction));
                var aimed = Fired(Keys.S);
                Assert.Equal(2, aimed.Length);
                // S fires two bullets aimed at the hero, each within a few degrees of the line to
                // it.
                Assert.All(aimed, b => Assert.True(Vector2.Dot(b.direction, Stuff.VectorFromAim(b.position, GameRun.Hero.position)) > 0.98f));
                // D fires a ring of 36 bullets, and a second D straight after fires none because
                // its ammo is spent.
                Assert.Equal(36, Fired(Keys.D).Length);
                Assert.Empty(Fired(Keys.D));
            });
        }

        [Fact]
        public void HoldingWCurlsTheBossHalvesItsDamageAndSilencesItsCannons()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(3);
                float open = Spread();
                var part = MainScene.gameObjects.OfType<BodyPart>().First();

                run.Hold(Keys.W);
                run.Wait(1);
                // Holding W for a second pulls the parts in to less than half of the open spread.
                Assert.True(Spread() < open / 2);
                run.Tap(Keys.A, Keys.S, Keys.D);
                Assert.Empty(GameRun.Bullets(true));
                part.Hurt(new Bullet(Vector2.Zero, Vector2.Zero, false));
                // With the boss curled, one hero bullet costs the part half a point. With the boss
                // open, it costs a whole point, so the part goes from 14.5 to 13.5.
                Assert.Equal(14.5f, part.life);

                run.Release(Keys.W);
                run.Frames(1);
                part.Hurt(new Bullet(Vector2.Zero, Vector2.Zero, false));
                Assert.Equal(13.5f, part.life);
            });
        }

        [Fact]
        public void HeroFliesInFiresUpwardAndDodgesBossBullets()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                // Player.Incoming is true while the hero flies in. The loop waits for it to clear,
                // for up to 20 seconds of frames.
                Assert.True(Player.Incoming);
                for (int frame = 0; frame < 20 * 60 && Player.Incoming; frame++)
                    run.Frames(1);
                Assert.InRange(Player.PlayerPosition.Y, 0, 720);

                run.Wait(0.5f);
                Assert.NotEmpty(GameRun.Bullets(false));
                // Every bullet the hero fires moves almost straight up.
                Assert.All(GameRun.Bullets(false), b => Assert.True(b.direction.Y < -0.99f));

                var hero = GameRun.Hero;
                // The push is cleared first so that any push measured comes from the bullet placed
                // 40 pixels to the hero's left.
                hero.pushDirection = Vector2.Zero;
                MainScene.gameObjects.Add(new Bullet(new Vector2(0, 1), hero.position + new Vector2(-40, 0), true));
                run.Frames(1);
                // A positive X shows the hero is pushed to the right, away from that bullet.
                Assert.True(hero.pushDirection.X > 0);
            });
        }

        [Fact]
        public void APowerUpFallsEveryTenSecondsAndTheHeroTakesIt()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(9.9f);
                // No power-up exists at 9.9 seconds, and exactly one exists by 10.1 seconds.
                Assert.Empty(MainScene.gameObjects.OfType<PowerUp>());
                run.Wait(0.2f);
                var powerUp = MainScene.gameObjects.OfType<PowerUp>().Single();

                var hero = GameRun.Hero;
                // The hero's life is lowered and the power-up is set to Health, so taking it shows
                // as life refilled to maxLife. The loop waits up to eight seconds for the power-up
                // to be removed.
                hero.life = 2;
                powerUp.poweruptype = PowerUpType.Health;
                powerUp.position = new Vector2(hero.position.X + 300, 100);
                for (int frame = 0; frame < 8 * 60 && !powerUp.remove; frame++)
                    run.Frames(1);
                Assert.Equal(hero.maxLife, hero.life);
            });
        }

        [Fact]
        public void HeroBulletsHurtBossPartsBarsFadeDeadPartsExplodeWithTheirChildren()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(1);
                var parts = MainScene.gameObjects.OfType<BossShipComponent>().ToList();
                // The config's first mirrored body part: its side's chain hangs from it.
                var part = parts[1];
                // The side holds the part and every component owned by it or by one of its
                // children. Components with no owner are left out.
                var side = parts.Where(p => p.owner != null && (p.owner == part || p.owner.owner == part || p == part)).ToList();

                // A hero bullet moving up from the part's own position hits within two frames and
                // costs one point of life.
                MainScene.gameObjects.Add(new Bullet(new Vector2(0, -1), part.ActualPosition, false));
                run.Frames(2);
                Assert.Equal(14, part.life);
                Assert.True(part.sprite.color.G < 255);
                var bar = part.ActualPosition + new Vector2(0, -55);
                // The pixel 55 above the part's centre is sampled just after the hit and again 2.1
                // seconds later. Its red channel goes from below 20 to above 30.
                Assert.True(run.Pixel(bar.X, bar.Y).R < 20);
                run.Wait(2.1f);
                Assert.True(run.Pixel(bar.X, bar.Y).R > 30);

                // With its life set to 0, the part is removed on the next frame along with its
                // whole side of 6 components. Each removed component leaves at least 5 explosion
                // particles.
                part.life = 0;
                run.Frames(1);
                Assert.Equal(6, side.Count);
                Assert.All(side, p => Assert.DoesNotContain(p, MainScene.gameObjects));
                Assert.Equal(parts.Count - side.Count, MainScene.gameObjects.OfType<BossShipComponent>().Count());
                Assert.True(MainScene.gameObjects.OfType<ExplosionParticle>().Count() >= 5 * side.Count);

                var hero = GameRun.Hero;
                MainScene.gameObjects.Add(new Bullet(new Vector2(0, 1), hero.position, true));
                run.Frames(1);
                // One boss bullet on the hero costs one of its lives.
                Assert.Equal(9, hero.life);
            });
        }

        [Fact]
        public void HeroOutOfLivesShowsTheWinScreenBossDeathTheLoseScreen()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                var hero = GameRun.Hero;
                int points = BossShip.Points;
                for (int respawn = 0; respawn < 2; respawn++)
                {
                    // The first two deaths respawn the hero, and the third ends the round with
                    // three points added to BossShip.Points.
                    hero.OnDeath();
                    Assert.False(Player.Dead);
                }
                hero.OnDeath();
                run.Frames(1);

                Assert.True(Player.Dead);
                Assert.Equal(points + 3, BossShip.Points);
                Assert.DoesNotContain(hero, MainScene.gameObjects);
                // The centre pixel turns white once the end screen shows, and Escape returns to
                // the plain menu.
                Assert.Equal(Color.White, run.Pixel(640, 360));
                run.Tap(Keys.Escape);
                run.Wait(0.2f);
                Assert.Equal(MenuTests.buttonColor, MenuTests.Button(run, 0));

                // Starting a new round clears Player.Dead. Setting the boss's life to 0 then ends
                // that round with BossShip.Dead.
                run.Tap(Keys.Enter);
                Assert.False(Player.Dead);
                Assert.NotEqual(Color.White, run.Pixel(640, 360));
                GameRun.Boss.life = 0;
                run.Frames(1);
                Assert.True(BossShip.Dead);
                Assert.Equal(Color.White, run.Pixel(640, 360));
                run.Tap(Keys.Escape);
                run.Wait(0.2f);
                Assert.Equal(MenuTests.buttonColor, MenuTests.Button(run, 0));
            });
        }

        [Fact]
        public void BubblesDriftFromTheImpactInTheSubjectsColourShrinkAndVanish()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                var boss = GameRun.Boss;
                var hero = GameRun.Hero;
                // A bubble takes its colour from its subject: reddish for the boss and greenish
                // for the hero. Each is placed 50 pixels above its subject.
                var red = new BubbleParticle(boss, boss.position - new Vector2(0, 50));
                var green = new BubbleParticle(hero, hero.position - new Vector2(0, 50));
                MainScene.gameObjects.Add(red);
                MainScene.gameObjects.Add(green);
                var start = red.position;

                run.Wait(0.5f);
                // Half a second later, the red bubble has drifted down and shrunk below half
                // scale. Both bubbles are gone within four more seconds.
                Assert.True(red.position.Y > start.Y);
                Assert.True(red.sprite.color.R > red.sprite.color.G);
                Assert.True(green.sprite.color.G > green.sprite.color.R);
                Assert.True(red.sprite.scale < 0.5f);
                run.Wait(4);
                Assert.DoesNotContain(red, MainScene.gameObjects);
                Assert.DoesNotContain(green, MainScene.gameObjects);
            });
        }
    }
}
