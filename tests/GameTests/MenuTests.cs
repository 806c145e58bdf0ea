using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    public class MenuTests
    {
        [Fact]
        public void QuitButtonEndsTheProgram()
        {
            GameRun.Play(run =>
            {
                bool ended = false;
                run.Game.Exiting += (sender, e) => ended = true;
                run.Tap(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
                run.Frames(1);
                Assert.True(ended);
            });
        }
    }
}
