using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FallingBlocks
{
    /// <summary>
    /// HUD map of the falling blocks, seen from above, with the player at its centre and the
    /// view direction up, so the player sees what is coming down on them.
    /// </summary>
    class BlockTracker
    {
        // size of the map on screen in pixels, and the distance in world units from its centre
        // to its edge
        const int MapSize = 140;
        const float Range = 100f;
        const int MarkSize = 6;

        Texture2D blank;

        // positions of the marks in pixels from the map's centre, and their colours
        List<Vector2> marks = new List<Vector2>();
        List<Color> markColors = new List<Color>();

        public void LoadContent(ContentManager content)
        {
            blank = content.Load<Texture2D>("blank");
        }

        /// <summary>
        /// Places a mark for each falling block near enough; red where it is right above or
        /// below the player, orange elsewhere.
        /// </summary>
        public void Update(Player player, Map map)
        {
            marks.Clear();
            markColors.Clear();

            // turns world offsets into the player's view, so ahead is up on the map
            Matrix toView = Matrix.Transpose(player.Camera.YRotationMatrix);

            foreach (Block block in map.UpdatingBlocks)
            {
                Vector3 offset = (block.Bounds.Min + block.Bounds.Max) / 2 - player.Position;
                offset = Vector3.Transform(offset, toView);

                if (offset.X < -Range || offset.X > Range || offset.Z < -Range || offset.Z > Range)
                    continue;

                marks.Add(new Vector2(offset.X, offset.Z) * (MapSize / 2 / Range));
                markColors.Add(player.CheckXZBounds(block.Bounds) ? Color.Red : Color.Orange);
            }
        }

        /// <summary>
        /// Draws the map at the bottom centre of the safe area.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle hudSafeArea)
        {
            Point centre = new Point(hudSafeArea.Center.X, hudSafeArea.Bottom - MapSize / 2);

            spriteBatch.Draw(blank, new Rectangle(centre.X - MapSize / 2, centre.Y - MapSize / 2, MapSize, MapSize), Color.Black * 0.4f);
            spriteBatch.Draw(blank, new Rectangle(centre.X - MarkSize / 2, centre.Y - MarkSize / 2, MarkSize, MarkSize), Color.LimeGreen);

            for (int i = 0; i < marks.Count; i++)
            {
                spriteBatch.Draw(blank, new Rectangle(centre.X + (int)marks[i].X - MarkSize / 2, centre.Y + (int)marks[i].Y - MarkSize / 2,
                    MarkSize, MarkSize), markColors[i]);
            }
        }
    }
}
