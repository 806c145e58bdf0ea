/*
 * Owns the shared object list and input. Update resets when asked, reads input, updates every
 * object, drops removed ones and spawns a power-up every 10 seconds. Draw renders everything in
 * one sprite batch.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameLib.ClassFiles
{
    public class MainScene
    {
        float elaps;

        public static List<GameObjectBase> gameObjects;
        public static Input input;

        /// <summary>
        /// Static so any object can request a restart, which takes effect at the start of the next
        /// Update.
        /// </summary>
        public static bool restart;

        Sprite background;

        Sprite winScreen;
        Sprite loseScreen;
        Sprite instructions;

        float powerUpTimer;

        public MainScene()
        {
            gameObjects = new List<GameObjectBase>();
            input = new Input();

            background = new Sprite();
            background.LoadContent("background");
            // Origin zero places the 1280x720 background's top-left corner at (0, 0).
            background.source = new Rectangle(0, 0, 1280, 720);
            background.scale = 1f;
            background.origin = Vector2.Zero;
            background.layer = 0.01f;

            winScreen = new Sprite();

            winScreen.LoadSprite(10, 8, 200);
            // Widens the 200-pixel cell to 400x200 and moves the pivot to the new centre.
            winScreen.source.Width *= 2;
            winScreen.origin.X *= 2;

            winScreen.position = new Vector2(Stuff.resolution.X / 2.0f, Stuff.resolution.Y / 2.0f);
            winScreen.layer = 1f;

            loseScreen = new Sprite();

            loseScreen.LoadSprite(10, 10, 200);
            loseScreen.source.Width *= 2;
            loseScreen.origin.X *= 2;

            loseScreen.position = new Vector2(Stuff.resolution.X / 2.0f, Stuff.resolution.Y / 2.0f);
            loseScreen.layer = 1f;

            Reset();
        }

        public void Reset()
        {
            restart = false;
            gameObjects.Clear();
            gameObjects.Add(new BossShip());
            gameObjects.Add(new Player());

            for (int i = 0; i < 20; i++)
                gameObjects.Add(new BackgroundElement());

            powerUpTimer = 0;
        }

        public void Update(float elaps)
        {
            if (restart) Reset();

            this.elaps = elaps;
            // Runs before objects update, so they see this frame's input.
            input.Update();
            
            int count = gameObjects.Count;
            // count is taken once, so objects added during the pass wait for the next frame. After
            // RemoveAt, o and count step back so the shifted next object is not skipped.
            for (int o = 0; o < count; o++)
            {
                gameObjects[o].Update(elaps);

                if (gameObjects[o].remove)
                {
                    gameObjects.RemoveAt(o);
                    o--;
                    count--;
                }

            }

            powerUpTimer += elaps;

            // Resets to 0, so leftover time is dropped and the interval is slightly over 10
            // seconds.
            if (powerUpTimer > 10)
            {
                powerUpTimer = 0;
                gameObjects.Add(new PowerUp());
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // With FrontToBack sorting, a higher layer draws in front. The 0.01 background sits
            // behind the 0.4+ objects, and the end screens at 1 over everything.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied, SamplerState.LinearClamp, null, null);

            background.Draw(spriteBatch); 

            int count = gameObjects.Count;
            for (int o = 0; o < count; o++)
            {
                gameObjects[o].Draw(spriteBatch);
            }

            if (Player.Dead)
                winScreen.Draw(spriteBatch);

            if (BossShip.Dead)
                loseScreen.Draw(spriteBatch);

            spriteBatch.End();
        }

    }
}
