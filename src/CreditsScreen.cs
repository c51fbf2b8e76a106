using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace FallingBlocks
{
    /// <summary>
    /// Shows the credits picture until select or cancel closes it.
    /// </summary>
    class CreditsScreen : GameScreen
    {
        #region Member Variables

        ContentManager content;
        SpriteBatch spriteBatch;

        Vector2 centreScreen;
        Vector2 origin;

        Texture2D background;

        #endregion

        public CreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            spriteBatch = ScreenManager.SpriteBatch;

            centreScreen = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2,
                ScreenManager.GraphicsDevice.Viewport.Height / 2);

            background = content.Load<Texture2D>("Credits");
            origin = new Vector2(background.Width / 2, background.Height / 2);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex) || input.IsMenuCancel(ControllingPlayer, out playerIndex))
                ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            // Slides in from above and out downward, as the help pages do.
            Vector2 offset = new Vector2(0, 720 * TransitionPosition * ((ScreenState == FallingBlocks.ScreenState.TransitionOn) ? -1 : 1));

            spriteBatch.Begin();
            spriteBatch.Draw(background, centreScreen + offset, null,
                Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
