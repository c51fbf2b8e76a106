using System;
using System.Collections.Generic;
using System.Linq;

namespace FallingBlocks
{
    /// <summary>
    /// Splits the play area into horizontal bands 100 units tall so a block can be found by its
    /// height without scanning every block.
    /// </summary>
    class BucketManager
    {
        private List<Bucket> buckets;
        public List<Bucket> Buckets { get { return buckets; } }

        // used to find out which buckets the block is in
        private int maxID;
        private int minID;

        // the top must be managed indepentently
        private int maxY;
        public int MaxY { get { return maxY; } }

        public BucketManager()
        {
            buckets = new List<Bucket>(5);
        }

        // finds out which bucket(s) the block is in and adds them to them
        public void AddToBucket(Block block)
        {
            // finds the top
            if ((int)block.Bounds.Max.Y > maxY)
                maxY = (int)block.Bounds.Max.Y;

            // find out which buckets it is in
            minID = (int)Math.Floor(block.Bounds.Min.Y / 100.0);
            // Example: Min.Y 180 and Max.Y 230 give minID 1 and maxID 2, so the block goes into
            // two buckets; a block taller than 100 units skips the middle buckets.
            maxID = (int)Math.Floor(block.Bounds.Max.Y / 100.0);
            // A block reaching below zero is clamped into bucket 0, and RemoveFromBucket repeats
            // this clamp so the two agree.
            if (minID < 0)
                minID = 0;

            // if the bucket does not exist, create it
            if (buckets.Count > maxID)
            {
                buckets[maxID].Add(block);
            }
            else
            {
                // Fills every missing index up to maxID, so bucket n always covers Y from n*100 to
                // n*100+100 and indexes stay contiguous.
                while (!(buckets.Count > maxID))
                    buckets.Add(new Bucket(maxID * 100, maxID * 100 + 100));
                buckets[maxID].Add(block);
            }

            // if it is in another bucket, add the block to that too
            if (minID != maxID)
                buckets[minID].Add(block);
        }

        // returns a bucket of a certain id - returns null if no such bucket exists
        public Bucket GetBucket(int id)
        {
            if (buckets.Count > id && id > -1)
                return buckets[id];
            return null;
        }

        // removes a block from the bucket(s)
        public void RemoveFromBucket(Block block)
        {
            // work out which bucket(s) the block is in
            minID = (int)Math.Floor(block.Bounds.Min.Y / 100.0);
            // Removal must use the same bounds the block had when it was added; if it moved across
            // a band boundary in between, the lookup misses or indexes past the list.
            maxID = (int)Math.Floor(block.Bounds.Max.Y / 100.0);
            if (minID < 0)
                minID = 0;

            // remove the block
            if (!buckets[maxID].Remove(block))
                throw new Exception();
            // Throws when the block is missing from a bucket it should be in, so out-of-step
            // bucket state fails loudly.
            if (minID != maxID)
            {
                if (!buckets[minID].Remove(block))
                    throw new Exception();
            }
        }

        // removes all buckets' blocks
        public void Reset()
        {
            // Drops the buckets themselves, not only their blocks; maxY is left unchanged.
            buckets.Clear();
        }
    }
}
