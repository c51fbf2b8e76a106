#region File Description
//-----------------------------------------------------------------------------
// Map.cs
//
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Class which contains the map, consisting of blocks.
    /// </summary>
    class Map
    {
        #region Variables

        /// <summary>
        /// The how much a field in the game is containig hence how large the map is
        /// </summary>
        const int FieldSize = 7;

        //The amount of blocks to spawn each time the timer of spawning expires
        int amountToSpawn;

        /// <summary>
        /// The time between spawns
        /// </summary>
        double spawnRate;

        /// <summary>
        /// The speed of the blocks
        /// </summary>
        float fallSpeed;

        /// <summary>
        /// The time left until the next spawn
        /// </summary>
        TimeSpan timeTillNextSpawn;

        //A random object, for randomization things
        Random random;

        //The chance of spawning a bonusblock
        double bonusSpawnChance;

        //Our BoundingFrustom for drawing
        BoundingFrustum viewFrustum;

        //Our cube model
        Model cubeModel;
        
        //The blocks own effect
        BasicEffect effect;

        //The blank texture, for normal draw, and the question mark texture for bonusblocks
        Texture2D blankTexture;
        /// <summary>
        /// Swapped in only while a bonus block is drawn; Draw always restores blankTexture
        /// afterwards.
        /// </summary>
        Texture2D questionMarkTexture;

        //The cue for crush-sound
        Cue crushedCue;

        //The bucket and bucketmanager that we work with
        Bucket bucket;
        BucketManager bucketManager;

        //The floorblock, and spawnbounds
        Block floorBlock;

        /// <summary>
        /// Any falling block touching this box counts as landed, just like touching the floor or a
        /// stacked block.
        /// </summary>
        BoundingBox spawnBounds;


        //And list of blocks to add to the updatingblock list
        Block blockToAdd;
        /// <summary>
        /// Blocks that land are collected in exchangeBlocks and moved to buckets only after the
        /// update loop, so updatingBlocks is never shortened while it is being indexed.
        /// </summary>
        List<Block> addBlocks, updatingBlocks, exchangeBlocks;

        //A simple list of colors that we choose randomly the blocks' colors from
        List<Color> colorList;


        /// <summary>
        /// The height that the blocks should spawn at
        /// </summary>
        float SpawnHeight = 450;

        #endregion

        #region Properties

        /// <summary>
        /// Property of the bucketmanager
        /// </summary>
        public BucketManager BucketManager
        {
            get { return bucketManager; }
        }


        /// <summary>
        /// Property of the floorBlock
        /// </summary>
        public Block FloorBlock
        {
            get { return floorBlock; }
        }


        /// <summary>
        /// Property of the updatingblocks
        /// </summary>
        public List<Block> UpdatingBlocks
        {
            get { return updatingBlocks; }
        }

        #endregion

        #region Contructor, LoadContetn, Update and Draw

        /// <summary>
        /// Constructor for the class, this creates everythig needed
        /// </summary>
        public Map(GraphicsDevice device,int seed, int amountToSpawn, double spawnRate, float fallSpeed, double bonusSpawnChance)
        {
            // LoadContent must run before Update or Draw, since the floor block, the crush cue and
            // the model are only set there.
            this.amountToSpawn = amountToSpawn;
            // timeTillNextSpawn starts at zero, and spawning needs it below zero, so the first wave
            // comes on the second Update.
            this.spawnRate = spawnRate;
            this.fallSpeed = fallSpeed;
            this.bonusSpawnChance = bonusSpawnChance;

            //Set the random object
            if (seed != 0)
                random = new Random(seed);
            else
                random = new Random();

            //Create the useful containers
            bucketManager = new BucketManager();

            //Size the add blocks to be the amount of blocks we want to spawn
            addBlocks = new List<Block>(amountToSpawn);

            updatingBlocks = new List<Block>();
            exchangeBlocks = new List<Block>();

            //Initiate our effect
            effect = new BasicEffect(device);
            effect.EnableDefaultLighting();
            effect.TextureEnabled = true;

            //And create our simple color list
            colorList = new List<Color>();

            AddColorsToList();

        }

        /// <summary>
        /// Add some simple colors to the color list
        /// </summary>
        private void AddColorsToList()
        {
            colorList.Add(Color.Firebrick);
            colorList.Add(Color.OrangeRed);
            colorList.Add(Color.SaddleBrown);
            colorList.Add(Color.Goldenrod);
            colorList.Add(Color.YellowGreen);
            colorList.Add(Color.ForestGreen);
            colorList.Add(Color.MediumTurquoise);
            colorList.Add(Color.MidnightBlue);
            colorList.Add(Color.Indigo);
            colorList.Add(Color.DarkMagenta);
        }
        public void LoadContent(ContentManager content, SoundBank soundBank, Matrix projection,
                                   float projectionLength, bool fog)
        {
            //Create the floorBlock
            floorBlock = new Block(new Vector3(0, -5, -70), 14, 1, 14, 0, Color.White);

            //Load the cube model
            cubeModel = content.Load<Model>("cube");

            // Load the sound used when blocks crushes you
            crushedCue = soundBank.GetCue("Crushed");

            //Create the spawnbounds
            spawnBounds = new BoundingBox(new Vector3(-10, 0, -10), new Vector3(10, 20, 10));

            // Example: a projectionLength of 300 spawns blocks 450 above the top of the stack.
            SpawnHeight = projectionLength * 1.5f;

            //Set the fog if it should be there
            if (fog)
            {
                effect.FogEnabled = true;

                //Set the properties of the fog, the main color of the sky, where the fog should start, and how far to see
                effect.FogColor = Color.RoyalBlue.ToVector3();
                // The fog runs over the last 100 units up to projectionLength, so far blocks fade
                // into the sky colour.
                effect.FogStart = projectionLength - 100;
                effect.FogEnd = projectionLength;
            }

            effect.Projection = projection;
            //Load our blank texture
            blankTexture = content.Load<Texture2D>("BlankTexture");

            //Load the question mark texture
            questionMarkTexture = content.Load<Texture2D>("QuestionMarkTexture");

            //And set our blocks' textures to the blanktexture
            effect.Texture = blankTexture;
        }

        #endregion

        #region RemoveBlockIntersectingWithRay

        /// <summary>
        /// Method which removes the block that intersects with the view ray. It does this by checking if any buckets are near the ray,
        /// and then tries to intersect with the blocks in these. It then chooses the block closest to the users point in the ray, so 
        /// Use this for when the tap ray is cast from gamemanager method, so that. So the tap works as if the player is a point in space
        /// after checking if any block is even closer to him.
        /// </summary>
        /// <param name="ray">The ray that we should check with</param>
        /// <returns>If there was a block that intersected with the ray</returns>
        public bool RemoveBlockIntersectingWithRay(Ray ray)
        {
            //We start out by setting our return bool to false, and our minvalue to positive infinity, cause even the smallest
            //block will intersect closer than that
            bool removed = false;

            Block removedBlock = null;
            float min = float.PositiveInfinity;

            //Create a nullable float, for the intersection of bucket and ray
            float? intersects;

            //Loop through all the buckets in the list of buckets
            for (int i = 0; i < bucketManager.Buckets.Count; i++)
            {
                //Check if the ray intersects with the bounding box of the bucket, and it has to intersect closer than 20
                intersects = bucketManager.Buckets[i].Bounds.Intersects(ray);
                
                // A bucket is searched only if the ray enters its bounds within 20 units of the
                // ray origin; the nearest block in those buckets is picked, even if that block
                // itself is further away.
                if(intersects.HasValue && intersects.Value<20)
                {
                    //Loop through all the blocks in the current bucket
                    for (int j = 0; j < bucketManager.Buckets[i].Blocks.Count; j++)
                    {
                        //Check if the ray intersects with the bounding box of that block in the bucket
                        intersects = bucketManager.Buckets[i].Blocks[j].Bounds.Intersects(ray);
                        
                        if (intersects.HasValue)
                        {
                            //If the distance from the player to the intersection of the ray,
                            //is smaller than any other earlier intersection distances for block in buckets
                            if (intersects.Value < min)
                            {
                                //Remove the possible intersection from before/or reset the possible intersections to this intersection
                                removedBlock = bucketManager.Buckets[i].Blocks[j];
                                min = intersects.Value;
                                removed = true;
                            }
                        }
                    }
                }
            }

            //If there was a bucket to remove, remove it
            if (removed)
                bucketManager.RemoveFromBucket(removedBlock);

            //Return if there was a block to remove or not
            return removed;
        }

        #endregion

        #region Update

        /// <summary>
        /// Method which updates the map, and ajdusts it according to the delta time, also checks for collisions between blocks
        /// </summary>
        /// <param name="deltaTime">The time elapsed from last update</param>
        public void Update(float deltaTime,GameplayScreen game, Player player, BonusType? currentBonus)
        {
            //If the time till the next spawn has run out, and the player doesn't exist, or is near the top of the castle
            if (timeTillNextSpawn.TotalMilliseconds < 0 && (player==null || (bucketManager.MaxY - player.Position.Y < SpawnHeight*1.5f)))
            {
                //Reset the time till the next spawn
                timeTillNextSpawn = TimeSpan.FromSeconds(spawnRate);

                //Clear our add blocks, preparing for a new spawn session
                addBlocks.Clear();

                //And loop through the amount of blocks we should spawn
                for (int i = 0; i < amountToSpawn; i++)
                {
                    //Set this boolean to true, this indicates wheter a block is big enough to crash into another block or the floor
                    bool add = true;

                    //Check if this block should be a bonus or not
                    if (random.NextDouble() > bonusSpawnChance)
                    {
                        //Create 3 randoms, because the blocks don't have to be cubes (¨this is actually giving a very high chance of 1x1, 2x1 and 3x1 blocks)
                        int width = random.Next(1, 5) , 
                            height = random.Next(1, 5) , 
                            depth = random.Next(1, 5);

                        //Create our randum xy values, (we have to substrat the possible xy random* by with -1 to avoid block to be y-ow from the
                        //border of our field)
                        float xValue = random.Next(-FieldSize, FieldSize - (width - 1)) *10,
                            zValue = random.Next(-FieldSize, FieldSize - (depth - 1)) * 10;

                        //For the x and y values, the x value should always account for the width of the block, so we have to take the amount of
                        //10-offsets it goes in the positive direction (because there is a negative offset of 0.5), and must subtract that from the xValue
                        xValue += (5 * width);

                        //Create a new block
                        blockToAdd = new Block(new Vector3(xValue, SpawnHeight + bucketManager.MaxY, zValue), width, height, depth, fallSpeed,
                                            colorList[random.Next(colorList.Count)]);

                        //Go thourgh the current prepared blocks (first initation it should be null), and check if
                        //there are any other block that the new one intersects with
                        foreach (Block block in addBlocks)
                            if (blockToAdd.Bounds.Intersects(block.Bounds))
                                add = false;

                        //Add it to the list of blocks to add
                        if (add)
                            addBlocks.Add(blockToAdd);
                    }
                    else
                    {
                        //This makes it a bonus of the 1x1x1 type so it always should spawn in the upper height, not only 1.5sSpawnheight
                        float xValue = random.Next(-FieldSize, FieldSize) * 10, 
                            zValue = random.Next(-FieldSize, FieldSize) * 10;

                        //Same as the non-bonus, but without the possibility for other sizes
                        xValue += 5;

                        //Create our block with the xy values
                        blockToAdd = new Block(new Vector3(xValue, SpawnHeight + bucketManager.MaxY, zValue), fallSpeed,
                                            colorList[random.Next(colorList.Count)], random.Next(5));

                        //Go thourgh the current prepared blocks (first initation it should be null), and check if
                        //there are any other block that the new one intersects with
                        foreach (Block block in addBlocks)
                            if (blockToAdd.Bounds.Intersects(block.Bounds))
                                add = false;

                        //Add it to the list of blocks to add
                        if (add)
                            addBlocks.Add(blockToAdd);
                    }
                }
                //Add the blocks
                updatingBlocks.AddRange(addBlocks);
            }
            else
                //Tick down the time till the next spawn
                timeTillNextSpawn = timeTillNextSpawn.Subtract(TimeSpan.FromSeconds(deltaTime));

            //Foreach block in our updating list
            for (int i = 0; i < updatingBlocks.Count; i++)
            {
                //Update the block, and let it know how many secons have passed since last update
                if (currentBonus.HasValue && currentBonus.Value == BonusType.SlowBlockFallSpeed)
                    updatingBlocks[i].Update(deltaTime/2);
                else
                    updatingBlocks[i].Update(deltaTime);

                //Check if it's collidable, if so, it is added to the exchange list (for optimization purposes, exchance is quicker than
                //remove)
                    if (!CheckBlockCollisions(updatingBlocks[i]))
                    {
                        // The player check runs only for blocks that did not just land; a hit
                        // plays the crush sound, ends the game and freezes that block in place.
                        if (player != null && game != null)
                        {
                            if (updatingBlocks[i].CheckCollision(player.Bounds))
                            {
                                //Plays a sound when the player gets hit
                                crushedCue.Play();

                                //End the race
                                game.GameOver();

                                exchangeBlocks.Add(updatingBlocks[i]);
                            }
                        }
                    }
            }

            //Go through any other blocks that should be exchanged, and add them to the bucket
            while (exchangeBlocks.Count != 0)
            {
                // The player-hit block can also have been queued by CheckBlockCollisions in the
                // same frame.
                updatingBlocks.Remove(exchangeBlocks[0]);
                bucketManager.AddToBucket(exchangeBlocks[0]);
                exchangeBlocks.RemoveAt(0);
            }
        }

        /// <summary>
        /// Intializes the end of a gamemode, by adding all the current updating blocks to buckets
        /// </summary>
        public void GameOver()
        {
            //Go through any other blocks that should be exchanged, and add them to the bucket
            while (updatingBlocks.Count != 0)
            {
                // Freezes every falling block into the buckets, so nothing keeps moving once the
                // game ends.
                bucketManager.AddToBucket(updatingBlocks[0]);
                updatingBlocks.RemoveAt(0);
            }
        }

        /// <summary>
        /// Method that checks block collissions, and returns true if the gave updatingblock, intersections with any other block in the map
        /// This method also takes sake of the spawn bounds
        /// </summary>
        /// <param name="updatingBlock"></param>
        /// <returns></returns>
        private bool CheckBlockCollisions(Block updatingBlock)
        {
            //First check if it's intersecting the spawn bounds, in that case it's queue for exchange
            if (updatingBlock.CheckCollision(spawnBounds))
            {
                exchangeBlocks.Add(updatingBlock);
                return true;
            }
            //Then check if it's intersecting the floorblock, then it's queued for exchange
            else if (updatingBlock.CheckCollision(floorBlock.Bounds))
            {
                exchangeBlocks.Add(updatingBlock);
                return true;
            }
            //In the other cases where it's nothing, we get whatever bucket it's in
            else
            {
                //Get the bucket, it should be in, depending on it's Y value
                bucket = bucketManager.GetBucket((int)Math.Floor(updatingBlock.Bounds.Min.Y / 100.0));

                //If that bucket is non-existing, no collision can happen, but if it exists, go through
                //Is there any block that intersects with the updating block?
                if (bucket != null)
                {
                    for (int i = 0; i < bucket.Blocks.Count; i++)
                    {
                        if (updatingBlock.CheckCollision(bucket.Blocks[i].Bounds))
                        {
                            exchangeBlocks.Add(updatingBlock);
                            return true;
                        }
                    }
                }
                //If not, there was no collision
                return false;
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Method that draws our map, the blocks, the bucket and all other blocks if they are within the bounding frustum
        /// </summary>
        /// <param name="view">The view matrix</param>
        public void Draw(GraphicsDevice device, Matrix view, Matrix projection, GameMode mode)
        {
            //Create our bounding frustum
            viewFrustum = new BoundingFrustum(view * projection);

            //Set the effects's view matrix
            effect.View = view;

            //Set the vertex buffer, and indexbuffer in the device
            device.SetVertexBuffer(cubeModel.Meshes[0].MeshParts[0].VertexBuffer);
            // Every block shares the one cube mesh, so its buffers are bound once here and each
            // block only changes the world matrix and colour.
            device.Indices = cubeModel.Meshes[0].MeshParts[0].IndexBuffer;

            //If our viewfrustum contans the floorblock, draw it
            if (viewFrustum.Intersects(floorBlock.Bounds))
                DrawModel(device, floorBlock.TransformMatrix);

            //Draw the updating bloocks currently falling
            for (int i = 0; i < updatingBlocks.Count; i++)
            {
                if (viewFrustum.Intersects(updatingBlocks[i].Bounds))
                {
                    if (!updatingBlocks[i].IsBonus)
                        DrawModel(device, updatingBlocks[i].TransformMatrix, updatingBlocks[i].GetColor(mode));
                    else
                    {
                        //Set the texture to the question mark texture
                        effect.Texture = questionMarkTexture;

                        //Draw it
                        DrawModel(device, updatingBlocks[i].TransformMatrix, updatingBlocks[i].GetColor(mode));

                        //And set it back to blank texture
                        effect.Texture = blankTexture;
                    }
                }
            }

            //Draw the buckets and the blocks in the buckets, if they exist in the viewfrustum
            for (int i = 0; i < bucketManager.Buckets.Count; i++)
            {
                // A bucket outside the frustum skips all of its blocks without testing them one by
                // one.
                if (viewFrustum.Intersects(bucketManager.Buckets[i].Bounds))
                {
                    for (int j = 0; j < bucketManager.Buckets[i].Blocks.Count; j++)
                    {
                        if (viewFrustum.Intersects(bucketManager.Buckets[i].Blocks[j].Bounds))
                        {
                            if (!bucketManager.Buckets[i].Blocks[j].IsBonus)
                                DrawModel(device, bucketManager.Buckets[i].Blocks[j].TransformMatrix,
                                                    bucketManager.Buckets[i].Blocks[j].GetColor(mode));
                            else
                            {
                                //Set the texture to the question mark texture
                                effect.Texture = questionMarkTexture;

                                //Draw it
                                DrawModel(device, bucketManager.Buckets[i].Blocks[j].TransformMatrix,
                                                    bucketManager.Buckets[i].Blocks[j].GetColor(mode));

                                //And set it back to blank texture
                                effect.Texture = blankTexture;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Private method that draws the cube's model, with a specific world-matrix, and a white color
        /// </summary>
        /// <param name="device"></param>
        /// <param name="world"></param>
        private void DrawModel(GraphicsDevice device, Matrix world)
        {
            DrawModel(device, world, Color.White);
        }

        /// <summary>
        /// Private method that draws the cube's model, with a specific world-matrix, and a specific color
        /// </summary>
        /// <param name="device"></param>
        /// <param name="world"></param>
        /// <param name="color"></param>
        private void DrawModel(GraphicsDevice device, Matrix world, Color  color)
        {
            effect.DiffuseColor = color.ToVector3();
            effect.World = world;

            // The colour and world matrix have to be set before Apply, or the draw uses the
            // previous block's values.
            effect.CurrentTechnique.Passes[0].Apply();

            device.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                                                cubeModel.Meshes[0].MeshParts[0].StartIndex,
                                                0,
                                                cubeModel.Meshes[0].MeshParts[0].VertexBuffer.VertexCount,
                                                cubeModel.Meshes[0].MeshParts[0].StartIndex,
                                                cubeModel.Meshes[0].MeshParts[0].PrimitiveCount);
        }

        #endregion


    }
}
