using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameMenu
{
    /// <summary>
    /// The host: owns the graphics device, builds the MainMenu once the device exists, runs it each
    /// frame and ends the program once the menu sets exitGame.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        internal MainMenu mainMenu;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            mainMenu = new MainMenu(Content, graphics);
        }

        protected override void Update(GameTime gameTime)
        {
            mainMenu.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (mainMenu.exitGame)
                Exit();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            mainMenu.Draw(spriteBatch);

            base.Draw(gameTime);
        }
    }
}
