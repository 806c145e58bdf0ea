/*
 * These tests check single game rules: ammo refill, animation frames, power-ups on the hero's gun
 * and spare lives, config parsing and input edges. Each test runs inside GameRun.Play, so the
 * game, its content and the keyboard hook exist first. Some tests build objects directly, while
 * others start a round and read MainScene.gameObjects.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class RuleTests
    {
        [Fact]
        public void AmmoFiresAboveOneShareRefillsToItsCapAndNeverDuringACurl()
        {
            GameRun.Play(run =>
            {
                // After 1 second of refill no shot is allowed, while after 1.5 seconds in total
                // exactly one shot is.
                var ammo = new Ammo(10, 10, Vector2.Zero, CanonType.Straight);
                ammo.Update(1);
                Assert.False(ammo.UseAmmo());
                ammo.Update(0.5f);
                Assert.True(ammo.UseAmmo());
                Assert.False(ammo.UseAmmo());

                // A 30-second refill and then one further zero-length update leave nine shots
                // before the ammo runs out.
                ammo.Update(30);
                ammo.Update(0);
                int shots = 0;
                while (ammo.UseAmmo())
                    shots++;
                Assert.Equal(9, shots);

                ammo.Update(30);
                // While the static BossShip.Curl is set, no shot is allowed even with ammo left.
                // Clearing it allows shots again.
                BossShip.Curl = true;
                Assert.False(ammo.UseAmmo());
                BossShip.Curl = false;
                Assert.True(ammo.UseAmmo());
            });
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 5)]
        public void AnimationLoopsOrHoldsItsLastFrame(bool loop, int last)
        {
            GameRun.Play(run =>
            {
                var sprite = new AnimatedSprite { loopAnimation = loop };
                sprite.SetAnimation(7, 0, 6, 100);
                // Five updates of 0.09 seconds reach frame 5. The sixth update wraps to frame 0
                // when looping, or holds frame 5 when not, and source always follows the current
                // frame.
                for (int i = 0; i < 5; i++)
                    sprite.Update(0.09f);
                Assert.Equal(5, sprite.currentFrame);
                sprite.Update(0.09f);
                Assert.Equal(last, sprite.currentFrame);
                Assert.Equal(sprite.frames[last], sprite.source);
            });
        }

        [Fact]
        public void BulletsPowerUpsRaiseTheGunToFourShotsAndOneUpAddsASpareLife()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                var hero = GameRun.Hero;
                // Take places a power-up on the hero, and one frame later checks that the hero
                // took it.
                void Take(PowerUpType type)
                {
                    var powerUp = new PowerUp { poweruptype = type };
                    hero.position = powerUp.position = new Vector2(640, 600);
                    MainScene.gameObjects.Add(powerUp);
                    run.Frames(1);
                    Assert.True(powerUp.remove);
                }
                // Shot pins the hero in place for 20 frames and returns the most hero bullets that
                // appeared in any single frame.
                int Shot()
                {
                    int most = 0;
                    for (int frame = 0; frame < 20; frame++)
                    {
                        hero.position = new Vector2(640, 600);
                        var before = GameRun.Bullets(false);
                        run.Frames(1);
                        most = Math.Max(most, GameRun.Bullets(false).Except(before).Count());
                    }
                    return most;
                }

                Assert.Equal(1, Shot());
                // Each Bullets power-up adds one shot per volley, up to four. The fifth pickup
                // still leaves four.
                foreach (int shots in new[] { 2, 3, 4, 4 })
                {
                    Take(PowerUpType.Bullets);
                    Assert.Equal(shots, Shot());
                }

                // A OneUp lets the hero survive three deaths, and the fourth death ends the round.
                Take(PowerUpType.OneUp);
                for (int respawn = 0; respawn < 3; respawn++)
                    hero.OnDeath();
                Assert.False(Player.Dead);
                hero.OnDeath();
                Assert.True(Player.Dead);
            });
        }

        [Fact]
        public void ConfigLinesAddMirroredPairsAndAMalformedLineThrows()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                run.Wait(2);
                // Every component with an owner comes in consecutive mirrored pairs. The second of
                // each pair sits the same distance right of the boss centre as the first sits
                // left, at the same height, and is drawn flipped.
                var parts = MainScene.gameObjects.OfType<BossShipComponent>().Where(p => p.owner != null).ToList();
                for (int i = 0; i < parts.Count; i += 2)
                {
                    Assert.Equal(BossShip.Position.X - parts[i].ActualPosition.X, parts[i + 1].ActualPosition.X - BossShip.Position.X, 2);
                    Assert.Equal(parts[i].ActualPosition.Y, parts[i + 1].ActualPosition.Y, 2);
                    Assert.Equal(SpriteEffects.FlipHorizontally, parts[i + 1].sprite.effect);
                }

                string shipped = File.ReadAllText("config.txt");
                try
                {
                    // A line with only three fields makes the BossShip constructor throw
                    // IndexOutOfRangeException. The finally block restores the shipped config so
                    // later tests build the normal boss.
                    File.WriteAllText("config.txt", "b,100,0\n");
                    Assert.Throws<IndexOutOfRangeException>(() => new BossShip());
                }
                finally
                {
                    File.WriteAllText("config.txt", shipped);
                }
            });
        }

        [Fact]
        public void KeyTapsFireOnReleaseAndTheStickFiresOnceUntilItMovesAway()
        {
            GameRun.Play(run =>
            {
                var input = new Input();
                run.Hold(Keys.Enter);
                input.Update();
                // A held key is not yet a tap. It counts as a tap on the first update after
                // release, and only on that update.
                Assert.False(input.KeyTap(Keys.Enter));
                run.Release(Keys.Enter);
                input.Update();
                Assert.True(input.KeyTap(Keys.Enter));
                input.Update();
                Assert.False(input.KeyTap(Keys.Enter));

                // The gamepad state is private, so it is replaced by reflection to move the right
                // stick without a device.
                var gamePad = typeof(Input).GetField("gps", BindingFlags.NonPublic | BindingFlags.Instance);
                void Stick(float y) => gamePad.SetValue(input, new GamePadState(new GamePadThumbSticks(new Vector2(0, y), Vector2.Zero), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad()));
                var down = new Vector2(0, 1);
                Stick(-1);
                // A stick at y -1 counts as used for direction (0, 1) only once. It counts again
                // only after the stick returns to 0 and is pushed back.
                Assert.True(input.RTSUsed(down));
                Assert.False(input.RTSUsed(down));
                Stick(0);
                Assert.False(input.RTSUsed(down));
                Stick(-1);
                Assert.True(input.RTSUsed(down));
            });
        }
    }
}
