using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FallingBlocks
{
    /// <summary>
    /// The sky around the player: the cube model scaled into a large box that stays centred on
    /// the camera, drawn from the inside with the sky texture.
    /// </summary>
    class Skybox
    {
        // The cube is 10 units across, so the box is 220 across; its corners stay inside the far
        // clip of 200.
        const float Scale = 22f;

        Model cube;
        BasicEffect effect;
        Matrix world;

        public void LoadContent(ContentManager content, Matrix projection)
        {
            cube = content.Load<Model>("cube");

            effect = (BasicEffect)cube.Meshes[0].MeshParts[0].Effect;
            effect.LightingEnabled = false;
            effect.TextureEnabled = true;
            effect.Texture = content.Load<Texture2D>("Skybox");
            effect.Projection = projection;

            // the cube spans 0 to 10 in Z, so it is moved onto the origin before scaling
            world = Matrix.CreateTranslation(0, 0, -5) * Matrix.CreateScale(Scale);
        }

        /// <summary>
        /// Draws the box after the map, depth-tested so the blocks stay in front.
        /// </summary>
        public void Draw(GraphicsDevice device, Matrix view)
        {
            // only the camera's rotation counts, so the box moves with it
            view.Translation = Vector3.Zero;
            effect.View = view;
            effect.World = world;

            RasterizerState rasterizerState = device.RasterizerState;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            cube.Meshes[0].Draw();

            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = rasterizerState;
        }
    }
}
