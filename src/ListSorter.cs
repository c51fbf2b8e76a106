/*
 * Compares blocks by the reference Y minus the block's Y in ascending order, which puts the
 * highest blocks first whatever the reference is.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FallingBlocks
{
    class ListSorter : IComparer<Block>
    {
        Vector3 position;

        public void SetPosition(Vector3 position)
        {
            this.position = position;
        }

        public int Compare(Block obj1, Block obj2)
        {
            return (position.Y - obj1.Position.Y).CompareTo(position.Y - obj2.Position.Y);
        }
    }
}
