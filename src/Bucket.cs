/*
 * Holds one horizontal slab of the play area, a box spanning minY to maxY in height and -100 to
 * 100 on X and Z, together with the blocks filed in that slab.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FallingBlocks
{
     class Bucket
    {
        private BoundingBox bounds;
        public BoundingBox Bounds { get { return bounds; } }

        private List<Block> blocks;
        public List<Block> Blocks { get { return blocks; } }

        public Bucket(int minY, int maxY)
        {
            bounds = new BoundingBox(new Vector3(-100.0f, minY, -100.0f), new Vector3(100.0f, maxY, 100.0f));
            blocks = new List<Block>(50);
        }

        public void Add(Block block)
        {
            blocks.Add(block);
        }

        public bool Remove(Block block)
        {
            // Returns false if the block is absent; if it was added twice, only the first entry is
            // removed.
            return blocks.Remove(block);
        }
    }
}
