/*
 * Top-level state machine that switches between the main menu, the running MainScene, a pause
 * overlay and an exit request. Each Update reads input and runs Controls first, so a state change
 * made by a tap is acted on in the same frame; then only the current state's scene is updated.
 * Draw mirrors the same switch and always draws TextDrawer last in its own batch. The menu scene
 * itself is a scrolling field of stars, a logo, instructions and four Buttons whose index doubles
 * as their meaning in Controls.
 */
using GameLib.ClassFiles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;

namespace GameMenu
{
    public class MainMenu
    {
        /// <summary>
        /// Paused freezes the game: Update does nothing in that state, while Draw still renders the
        /// scene under the overlay.
        /// </summary>
        enum MenuState
        {
            Game,
            Menu,
            Exit,
            Paused
        }

        /// <summary>
        /// Set only by Update once the state is Exit.
        /// </summary>
        public bool exitGame;
        MenuState menuState;

        MainScene mainScene;
        Sprite paused;

        public static Input input;

        List<Button> buttons;
        int selectedButton;

        AnimatedSprite logo;
        Sprite instructions;
        Sprite background;
        List<Sprite> backgroundElements;

        public MainMenu(ContentManager content, GraphicsDeviceManager graphics)
        {
            // Must run first: Button constructors and the star setup below read Stuff.resolution
            // and Stuff.RandomPointOnScreen.
            Stuff.Initialize(content, graphics);
            TextDrawer.Initialize();

            Stuff.PlayMusic(true);
            Stuff.SetVolume(true);

            input = new Input();

            buttons = new List<Button>();
            // The list order matters: Controls treats index 0 as start, 1 as volume, 2 as music
            // and 3 as exit, and the indices also pick each button's animation and row.
            buttons.Add(new Button(0));
            buttons.Add(new Button(1));
            { buttons.Last().switchButton = true; }
            buttons.Add(new Button(2));
            { buttons.Last().switchButton = true; }
            buttons.Add(new Button(3));
            selectedButton = 0;

            menuState = MenuState.Menu;

            mainScene = new MainScene();

            paused = new Sprite();
            paused.LoadSprite(10, 6, 200);
            // Doubling origin.X along with the width keeps the origin at the same fraction of the
            // wider frame.
            paused.source.Width *= 2;
            paused.origin.X *= 2;
            paused.position = new Vector2(Stuff.resolution.X / 2, Stuff.resolution.Y / 2);
            paused.layer = 1f;

            //creating the scene
            backgroundElements = new List<Sprite>();

            //adding different stars
            for (int i = 0; i < 10; i++)
            {
                backgroundElements.Add(new Sprite());
                // Second argument alternates 4 and 6 on even and odd i; scale falls from 0.4 at i
                // = 0 to 0.22 at i = 9, and layer = 0.1 + scale*0.1 gives 0.14 down to 0.122, so
                // bigger stars sort in front.
                backgroundElements.Last().LoadSprite(8, 4 + i % 2 * 2, 200);
                backgroundElements.Last().position = Stuff.RandomPointOnScreen();

                backgroundElements.Last().color = new Color(Stuff.rand.Next(100, 255), Stuff.rand.Next(100, 255), Stuff.rand.Next(100, 255));
                backgroundElements.Last().scale = 0.2f + (10 - i) * 0.02f;
                backgroundElements.Last().layer = 0.1f + backgroundElements.Last().scale * (0.1f);
            }
            for (int i = 0; i < 50; i++)
            {
                backgroundElements.Add(new Sprite());
                backgroundElements.Last().LoadSprite(8, 3, 100);
                backgroundElements.Last().position = Stuff.RandomPointOnScreen();

                // Fifty small dots with scale 0.03 to 0.177 and layer 0.013 to about 0.028, always
                // behind the ten big stars and above the 0.01 background.
                backgroundElements.Last().scale = 0.03f + i * 0.003f;
                backgroundElements.Last().layer = 0.01f + backgroundElements.Last().scale * (0.1f);
            }

            background = new Sprite();
            background.LoadContent("background");
            background.source = new Rectangle(0, 0, 1280, 720);
            background.scale = 1f;
            background.origin = Vector2.Zero;
            background.layer = 0.01f;

            instructions = new Sprite();
            instructions.LoadSprite(6, 12, 300);
            instructions.source.Width += 100;
            instructions.position = new Vector2(Stuff.resolution.X / 10, Stuff.resolution.Y * 0.85f);
            instructions.layer = 1f;
            instructions.scale = 0.7f;

            logo = new AnimatedSprite();
            logo.SetAnimation(0, 8, 3, 200);
            // Every logo frame is widened by 400 pixels so the source rectangle covers a wider
            // strip of the sheet.
            for (int i = 0; i < logo.frames.Count; i++)
            {
                Rectangle temp = logo.frames[i];
                logo.frames[i] = new Rectangle(temp.X, temp.Y, temp.Width + 400, temp.Height);
            }
            logo.position = new Vector2(Stuff.resolution.X / 6, Stuff.resolution.Y * 0.5f);
            logo.scale = 1f;
            logo.exposure *= 2;
        }

        public void Update(float elaps)
        {
            TextDrawer.Update(elaps);
            input.Update();
            // Controls runs before the switch, so e.g. selecting exit sets Exit and the same call
            // then sets exitGame.
            Controls();

            switch (menuState)
            {
                case MenuState.Game:
                    mainScene.Update(elaps);
                    break;
                case MenuState.Menu:
                    logo.Update(elaps);
                    for (int i = 0; i < backgroundElements.Count; i++)
                    {
                        float speed;
                        // Speed depends on list index: big stars get 20 + 10i (20 at i = 0 to 110
                        // at i = 9), so larger ones drift slower; dots get 10 + 2i (30 at i = 10
                        // to 128 at i = 59), so larger dots drift faster.
                        if (i < 10)
                            speed = 20 + i * 10;
                        else
                            speed = 10 + i * 2;
                        backgroundElements[i].position += elaps * new Vector2(-1, 0) * speed;
                        // Once an element is 100 pixels past the left edge it is respawned at a
                        // random point shifted one screen width right, so it scrolls back in from
                        // the right.
                        if (backgroundElements[i].position.X < -100)
                        {
                            backgroundElements[i].position = Stuff.RandomPointOnScreen();
                            backgroundElements[i].position.X += Stuff.resolution.X;
                        }
                    }
                    int buttonCount = buttons.Count;
                    for (int i = 0; i < buttonCount; i++)
                    {
                        buttons[i].Update(elaps, i == selectedButton);
                    }
                    break;
                case MenuState.Exit:
                    exitGame = true;
                    break;
                case MenuState.Paused:
                    break;
                default:
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            switch (menuState)
            {
                case MenuState.Game:
                    mainScene.Draw(spriteBatch);
                    break;
                case MenuState.Menu:
                    DrawMenu(spriteBatch);
                    break;
                case MenuState.Exit:
                    break;
                // The overlay gets its own default Begin/End after the scene, so it is drawn over
                // whatever mainScene drew.
                case MenuState.Paused:
                    mainScene.Draw(spriteBatch);
                    spriteBatch.Begin();
                    paused.Draw(spriteBatch);
                    spriteBatch.End();
                    break;
                default:
                    break;
            }

            // Drawn in every state, after everything else, so text sits on top.
            spriteBatch.Begin();
            TextDrawer.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void DrawMenu(SpriteBatch spriteBatch)
        {
            // FrontToBack sorts by each sprite's layer, so the call order below does not decide
            // stacking; the 0.01 background ends up beneath the stars.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied,
                SamplerState.LinearClamp, null, null);

            background.Draw(spriteBatch);
            for (int i = 0; i < backgroundElements.Count; i++)
            {
                backgroundElements[i].Draw(spriteBatch);
            }
            int buttonCount = buttons.Count;
            for (int i = 0; i < buttonCount; i++)
            {
                buttons[i].Draw(spriteBatch);
            }

            logo.Draw(spriteBatch);
            instructions.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void Controls()
        {
            switch (menuState)
            {
                case MenuState.Game:
                    if (input.ButtonTap(Buttons.Start) || input.KeyTap(Keys.Escape))
                    {
                        // When either Player or BossShip is dead, Start or Escape goes straight
                        // back to the menu instead of pausing.
                        if (Player.Dead || BossShip.Dead)
                            menuState = MenuState.Menu;
                        else
                            menuState = MenuState.Paused;
                    }
                    break;
                case MenuState.Menu:
                    if (input.ButtonTap(Buttons.A) || input.KeyTap(Keys.Space) || input.KeyTap(Keys.Enter)
                        || input.KeyTap(Keys.X) || input.KeyTap(Keys.Z))
                    {
                        if (selectedButton == 0)
                        {
                            menuState = MenuState.Game;
                            // Reset on each start so a new game begins fresh after a previous run.
                            mainScene.Reset();
                        }
                        else if (selectedButton == 1)
                        {
                            // Button 1 flips its On flag and passes it to SetVolume; button 2
                            // passes its flag to PlayMusic. Both start On, matching the true
                            // passed in the constructor.
                            buttons[selectedButton].On = !buttons[selectedButton].On;
                            Stuff.SetVolume(buttons[selectedButton].On);
                        }
                        else if (selectedButton == 2)
                        {
                            buttons[selectedButton].On = !buttons[selectedButton].On;
                            Stuff.PlayMusic(buttons[selectedButton].On);
                        }
                        else if (selectedButton == 3)
                        {
                            menuState = MenuState.Exit;
                        }
                    }

                    if (input.RTSUsed(new Vector2(0, 1)) || input.ButtonTap(Buttons.DPadDown)
                        || input.KeyTap(Keys.Down) || input.KeyTap(Keys.S))
                    {
                        // Clamped, so moving past the last or first button stays put rather than
                        // wrapping; down from 3 stays at 3.
                        selectedButton = MathHelper.Clamp(selectedButton + 1, 0, buttons.Count - 1);
                    }
                    if (input.RTSUsed(new Vector2(0, -1)) || input.ButtonTap(Buttons.DPadUp)
                        || input.KeyTap(Keys.Up) || input.KeyTap(Keys.W))
                    {
                        selectedButton = MathHelper.Clamp(selectedButton - 1, 0, buttons.Count - 1);
                    }
                    break;
                case MenuState.Paused:
                    // Both checks run; if resume and Start/Escape are tapped together, the later
                    // assignment wins and the menu is shown.
                    if (input.ButtonTap(Buttons.A) || input.KeyTap(Keys.Space))
                        menuState = MenuState.Game;
                    if (input.ButtonTap(Buttons.Start) || input.KeyTap(Keys.Escape))
                        menuState = MenuState.Menu;
                    break;
                default:
                    break;
            }
        }
    }
}
