/*
 * Simulates one player's body: a box that moves by velocity under gravity, is pushed out of map
 * blocks, and spends three limited skills shown on the HUD. The caller runs HandleInput to turn
 * stick and button input into velocity impulses, jumps, zaps and warps, and Update to integrate
 * velocity, gather overlapping blocks from the floor, at most two height buckets and the
 * moving-block list, and push the box out of each along its shallowest axis. Position and bounds
 * always move together, so the 8 by 18 by 8 box stays centred on position. LoadContent must run
 * before either, because it creates the skills they use.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace FallingBlocks
{
    class Player
    {
        private Camera camera;
        private SoundBank soundBank;
        private const float Gravity = -175.0f;
        private const float MoveSpeed = 20f;
        private const float JumpForce = 80f;
        /// <summary>
        /// Dampening applies only to vertical velocity and is scaled by frame time; horizontal
        /// velocity uses a fixed per-frame factor instead.
        /// </summary>
        private const float Dampening = 0.2f;
        /// <summary>
        /// Cleared at the start of every active Update and set again only by FixCollision on
        /// landing, so it reflects the current frame's collisions.
        /// </summary>
        private bool isOnGround = false;
        /// <summary>
        /// True sends the left trigger to zaps and false to warps; B toggles it, and Draw uses it
        /// to highlight the chosen skill.
        /// </summary>
        private bool isZapping = true;
        int bMaxY, bMinY;
        /// <summary>
        /// Scratch values for FixCollision, kept as fields and overwritten on every call.
        /// </summary>
        private float x1, x2, minX;
        private float y1, y2, minY;
        private float z1, z2, minZ;
        private Skill zaps;
        private Skill warps;
        private Skill doubleJump;
        /// <summary>
        /// Holds up to five recent positions filled by UpdateWarps; a warp jumps to the oldest of
        /// them.
        /// </summary>
        private Queue<Vector3> warpPositions;
        private PlayerIndex index;
        private Vector3 position;
        private Vector3 velocity;
        private Vector3 moveVector;
        private BoundingBox bounds;
        private Bucket bucket;
        private ListSorter sorter;
        /// <summary>
        /// Reused each frame; CheckCollisions fills both lists and empties them before returning.
        /// </summary>
        private List<Block> staticCollisions;
        private List<Block> updatingCollisions;

        public Camera Camera
        {
            get { return camera; }
        }

        public Vector3 Position
        {
            get
            {
                return position;
            }
        }

        public BoundingBox Bounds
        {
            get
            {
                return bounds;
            }
        }

        public Player(SoundBank soundBank, int centreScreenX, int centreScreenY)
        {
            warpPositions = new Queue<Vector3>(5);
            // Starting at Y 9 with a half-height of 9 puts the bottom of the box at Y 0, which
            // also makes the Height-mode score start at 0.
            position = new Vector3(0, 9, 0);
            velocity = Vector3.Zero;
            camera = new Camera(centreScreenX, centreScreenY);
            this.soundBank = soundBank;
            sorter = new ListSorter();
            staticCollisions = new List<Block>();
            updatingCollisions = new List<Block>();
            bounds = new BoundingBox(position + new Vector3(-4, -9, -4), position + new Vector3(4, 9, 4));
        }

        public void LoadContent(ContentManager content, Rectangle safeArea)
        {
            // All three skills have a three-second cooldown; double jump is unlimited, zaps start
            // with three charges and warps with one, and the icons are placed relative to the
            // title-safe area.
            doubleJump = new Skill(new Vector2(safeArea.Left + 50, safeArea.Bottom - 70), content.Load<Texture2D>("DoubleJump"), "DoubleJump", 3, 1, true, false);
            zaps = new Skill(new Vector2(safeArea.Right - 50, safeArea.Bottom - 140), content.Load<Texture2D>("Zaps"), "Zaps Remaining", 3, 3, false, true);
            warps = new Skill(new Vector2(safeArea.Right - 50, safeArea.Bottom - 70), content.Load<Texture2D>("Warps"), "Warps Remaining", 3, 1, false, true);
        }

        public void AddLazerZaps()
        {
            zaps.AddAmount(3);
        }

        public void AddWarps()
        {
            warps.AddAmount(1);
        }

        public Vector3 GetViewVector()
        {
            return Vector3.Transform(Vector3.Forward, camera.RotationMatrix);
        }

        public void HandleInput(float deltaTime, InputState input, int controllingPlayer, GameplayScreen game, Map map, BonusType? currentBonus)
        {
            camera.HandleInput(deltaTime, input, controllingPlayer);
            moveVector = Vector3.Zero;
            // Pushing the stick up gives negative Z, which is Vector3.Forward in XNA, so up moves
            // the player forward.
            moveVector.X = MoveSpeed * input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Left.X;
            moveVector.Z = MoveSpeed * -input.CurrentGamePadStates[controllingPlayer].ThumbSticks.Left.Y;
            if (input.IsNewButtonPress(Buttons.LeftShoulder, (PlayerIndex)controllingPlayer, out index) ||
            input.IsNewButtonPress(Buttons.A, (PlayerIndex)controllingPlayer, out index))
            {
                // A ground jump adds 80 upward, or 120 with the IncreaseJump bonus; in the air,
                // the double-jump skill adds three quarters of that (60 or 90), but only once its
                // cooldown has passed.
                if (isOnGround)
                {
                    if (currentBonus.HasValue && currentBonus.Value == BonusType.IncreaseJump)
                        moveVector.Y = JumpForce * 1.5f;
                    else
                        moveVector.Y = JumpForce;
                }
                else
                {
                    if (doubleJump.UseSkill())
                    {
                        if (currentBonus.HasValue && currentBonus.Value == BonusType.IncreaseJump)
                            moveVector.Y = JumpForce * 1.125f;
                        else
                            moveVector.Y = JumpForce * 0.75f;
                    }
                }
            }
            // Rotating by the camera's yaw alone makes the stick move the player relative to the
            // camera's facing, without tilting the movement with its pitch.
            TransformMoveVector();
            
            // The impulse is added whole, not scaled by deltaTime; with full stick input every
            // frame, the 0.8 per-frame factor in UpdateVelocity settles speed where v = 0.8 × (v +
            // 20), which is 80.
            velocity += moveVector;

            if (input.IsNewButtonPress(Buttons.B, (PlayerIndex)controllingPlayer, out index))
                isZapping = !isZapping;
            // This fires only on the frame the left trigger crosses 0.1, so holding the trigger
            // down uses a skill once.
            if (input.CurrentGamePadStates[controllingPlayer].Triggers.Left >= 0.1f && input.LastGamePadStates[controllingPlayer].Triggers.Left < 0.1f)
            {
                if (isZapping)
                {
                    if (zaps.UseSkill())
                        map.RemoveBlockIntersectingWithRay(new Ray(position + camera.CameraOffset, Vector3.Transform(Vector3.Forward, camera.RotationMatrix)));
                    else
                        soundBank.PlayCue("Error");
                }
                else
                {
                    // A warp charge is spent before the queue is checked, so warping with no
                    // stored positions still uses up the charge and plays the error cue.
                    if (warps.UseSkill())
                    {
                        if (warpPositions.Count != 0)
                        {
                            // Dequeue returns the oldest position still held, up to five
                            // UpdateWarps calls back; the queue is then cleared, so the next warp
                            // needs fresh history.
                            position = warpPositions.Dequeue();
                            velocity = Vector3.Zero;
                            // The bounds are rebuilt from the new position instead of shifted,
                            // because the warp is a jump to an absolute point, not a relative
                            // move.
                            bounds.Min = position + new Vector3(-4, -9, -4);
                            bounds.Max = position + new Vector3(4, 9, 4);
                            warpPositions.Clear();
                        }
                        else
                            soundBank.PlayCue("Error");
                    }
                    else
                        soundBank.PlayCue("Error");
                }
            }
        }

        public void UpdateWarps()
        {
            // Dropping the oldest entry before enqueuing caps the history at five entries; each is
            // stored one unit above the position at that moment.
            if (warpPositions.Count == 5)
                warpPositions.Dequeue();
            warpPositions.Enqueue(position + new Vector3(0, 1, 0));
        }

        private void TransformMoveVector()
        {
            moveVector = Vector3.Transform(moveVector, camera.YRotationMatrix);
        }

        private void UpdatePosition(Vector3 vectorToAdd)
        {
            // Both corners of the bounds shift by the same vector as position, which keeps the box
            // centred.
            position += vectorToAdd;
            bounds.Min += vectorToAdd;
            bounds.Max += vectorToAdd;
        }

        public void Update(float deltaTime, Map map, GameplayScreen game, bool isActive)
        {
            if (isActive)
            {
                isOnGround = false;
                UpdateVelocity(deltaTime);
                CheckCollisions(map, game);
                // The Height-mode score is 5 per unit of height minus 45, so Y 9 scores 0 and Y 29
                // scores 100; it is only ever raised, and only before game over.
                if (game.Mode == GameMode.Height && !game.IsGameOver)
                    if ((int)(position.Y * 5) - 45 > game.Score)
                        game.Score = (int)(position.Y * 5) - 45;
                // Skill cooldowns advance only while the player is active.
                doubleJump.Update(deltaTime);
                zaps.Update(deltaTime);
                warps.Update(deltaTime);
            }
            // The camera follows the player's position even when the player is inactive.
            camera.UpdateViewMatrix(position);
        }

        private void UpdateVelocity(float deltaTime)
        {
            // At a deltaTime of 1/60, gravity lowers Y velocity by about 2.92 per frame; X and Z
            // lose 20% every frame whatever the frame time, while Y keeps about 99.67%.
            velocity.Y += Gravity * deltaTime;
            velocity.X *= 0.8f;
            velocity.Y *= (1f - Dampening * deltaTime);
            velocity.Z *= 0.8f;

            UpdatePosition(velocity * deltaTime);
        }

        private void CheckCollisions(Map map, GameplayScreen game)
        {
            if (bounds.Intersects(map.FloorBlock.Bounds))
                staticCollisions.Add(map.FloorBlock);
            // Blocks are bucketed by height in slices of 100 units, and an 18-tall box spans at
            // most two; for example, bounds from Y 95 to 113 use buckets 0 and 1.
            bMinY = (int)Math.Floor(bounds.Min.Y / 100d);
            bMaxY = (int)Math.Floor(bounds.Max.Y / 100d);
            bucket = map.BucketManager.GetBucket(bMinY);
            if (bucket != null)
            {
                for (int i = bucket.Blocks.Count - 1; i >= 0; i--)
                {
                    if (bounds.Intersects(bucket.Blocks[i].Bounds))
                    {
                        // Touch runs only before game over, but the block is still collected
                        // either way so the player is pushed out of it.
                        if (!game.IsGameOver)
                            bucket.Blocks[i].Touch(game);
                        staticCollisions.Add(bucket.Blocks[i]);
                    }
                }
            }
            if (bMinY != bMaxY)
            {
                bucket = map.BucketManager.GetBucket(bMaxY);
                if (bucket != null)
                {
                    for (int i = bucket.Blocks.Count - 1; i >= 0; i--)
                    {
                        if (bounds.Intersects(bucket.Blocks[i].Bounds))
                        {
                            if (!game.IsGameOver)
                                bucket.Blocks[i].Touch(game);
                            staticCollisions.Add(bucket.Blocks[i]);
                        }
                    }
                }
            }
            // Moving blocks are tested with CheckUpdatingBlock, whose strict comparisons ignore
            // blocks that only share a face with the player.
            for (int i = 0; i < map.UpdatingBlocks.Count; i++)
                if (CheckUpdatingBlock(map.UpdatingBlocks[i].Bounds))
                {
                    if (!game.IsGameOver)
                        map.UpdatingBlocks[i].Touch(game);
                    updatingCollisions.Add(map.UpdatingBlocks[i]);
                }

            // Both lists are ordered by the sorter once it has the current position, with static
            // blocks resolved first; each fix moves the box, so every later overlap is measured
            // from the corrected bounds.
            sorter.SetPosition(position);
            staticCollisions.Sort(sorter);
            updatingCollisions.Sort(sorter);
            while (staticCollisions.Count != 0)
            {
                FixCollision(staticCollisions[0].Bounds);
                staticCollisions.RemoveAt(0);
            }
            while (updatingCollisions.Count != 0)
            {
                FixCollision(updatingCollisions[0].Bounds);
                updatingCollisions.RemoveAt(0);
            }
        }

        private bool CheckUpdatingBlock(BoundingBox bounds)
        {
            if (CheckXZBounds(bounds))
            {
                if ((this.bounds.Max.Y > bounds.Min.Y) && (bounds.Max.Y > this.bounds.Min.Y))
                    return true;
            }
            return false;
        }

            /// <summary>
            /// Checks if the argument BoundingBox overlaps the X and Z dimensions of this player, ignoring the Y.
            /// </summary>
        public bool CheckXZBounds(BoundingBox bounds)
        {
            // The strict comparisons mean that boxes which only touch on an X or Z face do not
            // count as overlapping.
            if ((this.bounds.Max.X > bounds.Min.X) && (bounds.Max.X > this.bounds.Min.X))
            {
                if ((this.bounds.Max.Z > bounds.Min.Z) && (bounds.Max.Z > this.bounds.Min.Z))
                    return true;
            }
            return false;
        }

        private void FixCollision(BoundingBox block)
        {
            // When the boxes overlap, each pair gives the two shifts that would clear the block on
            // that axis: the first is negative and moves the player toward lower values, the
            // second is positive.
            x1 = block.Min.X - bounds.Max.X;
            x2 = block.Max.X - bounds.Min.X;
            y1 = block.Min.Y - bounds.Max.Y;
            y2 = block.Max.Y - bounds.Min.Y;
            z1 = block.Min.Z - bounds.Max.Z;
            z2 = block.Max.Z - bounds.Min.Z;

            // The smaller shift is kept for each axis, and only the axis with the smallest shift
            // is corrected. For example, a player spanning Y 0 to 18 over a block whose top is at
            // Y 1 gets y2 = 1, so if X and Z need more than 1, the player is lifted by 1.
            if (Math.Abs(x1) < Math.Abs(x2)) minX = x1; else minX = x2;
            if (Math.Abs(y1) < Math.Abs(y2)) minY = y1; else minY = y2;
            if (Math.Abs(z1) < Math.Abs(z2)) minZ = z1; else minZ = z2;
            // The comparisons are strict, so when two axes tie for the smallest shift, no branch
            // runs and the box is not moved for this block.
            if (Math.Abs(minX) < Math.Abs(minY) && Math.Abs(minX) < Math.Abs(minZ))
            {
                velocity.X = 0;
                UpdatePosition(new Vector3(minX, 0, 0));
            }
            else if (Math.Abs(minY) < Math.Abs(minX) && Math.Abs(minY) < Math.Abs(minZ))
            {
                // An upward push while falling counts as a landing: it stops the fall, marks the
                // player grounded and, beyond 150 units per second downward, plays the fall-damage
                // cue. A downward push means the player's head hit something, which also stops
                // vertical motion.
                if (minY > 0 && velocity.Y < 0)
                {
                    if (velocity.Y < -150f)
                        soundBank.PlayCue("FallDamage");
                    velocity.Y = 0; 
                    isOnGround = true;
                }
                else if (minY < 0)
                    velocity.Y = 0;
                UpdatePosition(new Vector3(0, minY, 0));
            }
            else if (Math.Abs(minZ) < Math.Abs(minY) && Math.Abs(minZ) < Math.Abs(minX))
            {
                velocity.Z = 0;
                UpdatePosition(new Vector3(0, 0, minZ));
            }
        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont font)
        {
            // Double jump is always drawn as selected, while zaps and warps swap the highlight
            // according to the trigger mode.
            doubleJump.Draw(spriteBatch, font, true);
            zaps.Draw(spriteBatch, font, isZapping);
            warps.Draw(spriteBatch, font, !isZapping);
        }
    }
}
