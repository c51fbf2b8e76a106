/*
 * Shows one full-screen help image, named by the asset passed in, that slides vertically during
 * transitions. While active, a page-next or menu-select input opens the next page in a fixed
 * chain, HeightModeHelp, PaintModeHelp, AbilitiesAndPowerUpsHelp, ControlsHelp, and then exits
 * this screen; any other asset name, including the last page, just exits. The image is drawn
 * centred on the viewport.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace FallingBlocks
{
    class HelpScreen : GameScreen
    {
        #region Member Variables

        ContentManager content;
        SpriteBatch spriteBatch;
        SpriteFont helpFont;

        string screenToLoad;
        Vector2 centreScreen;
        Vector2 origin;

        Texture2D background;

        #endregion

        public HelpScreen(string screenToLoad)
        {
            this.screenToLoad = screenToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
        }

        public override void LoadContent()
        {
            // The content manager is created only once, so a repeated LoadContent reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            spriteBatch = ScreenManager.SpriteBatch;
            helpFont = content.Load<SpriteFont>("scoreFont");

            centreScreen = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width/2,
                ScreenManager.GraphicsDevice.Viewport.Height/2);

            // The constructor argument is both the texture asset and the key HandleInput uses to
            // pick the next page.
            background = content.Load<Texture2D>(screenToLoad);
            origin = new Vector2(background.Width/2, background.Height/2);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // Only an active screen reacts, so input during a slide is dropped.
            if (ScreenState == FallingBlocks.ScreenState.Active)
            {
                PlayerIndex playerIndex;
                if (input.IsPageNext(ControllingPlayer) || input.IsMenuSelect(ControllingPlayer, out playerIndex))
                {
                    switch(screenToLoad)
                    {
                        case "HeightModeHelp": ScreenManager.AddScreen(new HelpScreen("PaintModeHelp"), ControllingPlayer); break;
                        case "PaintModeHelp": ScreenManager.AddScreen(new HelpScreen("AbilitiesAndPowerUpsHelp"), ControllingPlayer); break;
                        case "AbilitiesAndPowerUpsHelp": ScreenManager.AddScreen(new HelpScreen("ControlsHelp"), ControllingPlayer); break;
                        default:
                            break;
                    }
                    // Exits after adding the next page, so the old and new pages transition at the
                    // same time.
                    ExitScreen();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The offset is 720 times TransitionPosition, negative while transitioning on and
            // positive otherwise.
            Vector2 offset = new Vector2(0, 720 * TransitionPosition * ((ScreenState == FallingBlocks.ScreenState.TransitionOn) ? -1 : 1));

            spriteBatch.Begin();
            spriteBatch.Draw(background, centreScreen + offset, null,
                Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
