#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

#endregion

namespace FallingBlocks
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class FallingBlocksGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        ScreenManager screenManager;

        /// <summary>
        /// Assets loaded once at startup so later screens get them from the content cache without a
        /// load pause.
        /// </summary>
        static readonly string[] preloadAssets =
        {
            "gradient",
        };

        /// <summary>
        /// The main game constructor.
        /// </summary>
        public FallingBlocksGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            // Requested back buffer is 1280x720; the device may still choose a different size.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            Components.Add(new FrameRateCounter(this));

            // Attempt to find a gamepad and prompt for a sign-in.
            Components.Add(new GamerServicesComponent(this));
            
            // Screens are stacked in order, so the tower background sits beneath the start screen
            // and is drawn first.
            screenManager.AddScreen(new TowerBackgroundScreen(), null);
            screenManager.AddScreen(new StartScreen(), null);
        }


        /// <summary>
        /// Load your graphics content.  
        /// </summary>
        protected override void LoadContent()
        {
            foreach (string asset in preloadAssets)
            {
                // Loaded as object only to warm the content cache; the returned asset is
                // discarded.
                Content.Load<object>(asset);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Cleared every frame before components draw, so any screen that leaves pixels
            // untouched shows black.
            graphics.GraphicsDevice.Clear(Color.Black);

            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);
        }
    }
}
