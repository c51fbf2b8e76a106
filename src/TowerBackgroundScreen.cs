#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// The background of the start screen and the menus: over the background picture, a tower
    /// of blocks keeps growing on a map with no player, seen by a camera that circles it and
    /// rises with the top of the stack.
    /// </summary>
    class TowerBackgroundScreen : BackgroundScreen
    {
        #region Fields

        ContentManager content;
        Map map;
        RotatingCamera camera;
        Matrix projection;

        #endregion

        #region Initialization

        public override void LoadContent()
        {
            base.LoadContent();

            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The same projection and far clip as the game itself.
            float farClipPlane = 200;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2,
                ScreenManager.GraphicsDevice.Viewport.AspectRatio, 1, farClipPlane);

            // Seed 0 gives a random tower each time, with the blocks of a casual game.
            map = new Map(ScreenManager.GraphicsDevice, 0, 1, 0.6, 75f, 0.1);
            map.LoadContent(content, ScreenManager.SoundBank, projection, farClipPlane, true);

            camera = new RotatingCamera();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // No game and no player: the blocks just fall and stack.
            map.Update(deltaTime, null, null, null);

            camera.Update(deltaTime, map.BucketManager.MaxY);
            camera.UpdateViewMatrix();
        }

        public override void Draw(GameTime gameTime)
        {
            // The background picture first, then the tower over it.
            base.Draw(gameTime);

            GraphicsDevice device = ScreenManager.GraphicsDevice;
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;

            map.Draw(device, camera.ViewMatrix, projection, GameMode.Height);
        }

        #endregion
    }
}
