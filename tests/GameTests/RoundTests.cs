using System.Linq;
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class RoundTests
    {
        static readonly Vector2 centre = new Vector2(640, 360);

        [Fact]
        public void HeroOutOfLivesShowsTheWinScreenAndEscapeReturnsToTheMenu()
        {
            GameRun.Play(run =>
            {
                run.Tap(Keys.Enter);
                var hero = MainScene.gameObjects.OfType<Player>().Single();
                for (int respawn = 0; respawn < 2; respawn++)
                {
                    hero.OnDeath();
                    Assert.False(Player.Dead);
                }
                hero.OnDeath();
                run.Frames(1);

                Assert.True(Player.Dead);
                Assert.DoesNotContain(hero, MainScene.gameObjects);
                Assert.Equal(Color.White, run.Pixel(centre));

                run.Tap(Keys.Escape);
                Assert.Equal(new Color(87, 66, 93), run.Pixel(new Vector2(1024, 180)));
            });
        }
    }
}
