/*
 * Models a falling box that keeps a scale-then-translate world matrix and an axis-aligned bounding
 * box, and moves both as the block falls. Update lowers the position, the matrix and the bounds by
 * the same amount each frame. CheckCollision lifts the block to rest on top of another box and
 * shifts all three together, so any new movement code must keep them in step. Touch acts only once
 * per block, adding a point in Paint mode or applying its bonus through the GameplayScreen, and
 * that first touch also changes what GetColor returns.
 */
using Microsoft.Xna.Framework;

namespace FallingBlocks
{
    class Block
    {
        #region Member Variables

        /// <summary>
        /// Units per second, multiplied by the frame delta in Update.
        /// </summary>
        float fallSpeed;

        bool isBonus;
        public bool IsBonus
        {
            get { return isBonus; }
        }
        BonusType bonus;

        /// <summary>
        /// Height in scale units; CheckCollision uses height*5 as half the block's world height.
        /// </summary>
        int height;
        public int Height
        {
            get { return height; }
        }

        Vector3 position;
        public Vector3 Position
        {
            get { return position; }
        }

        Matrix scaleMatrix;
        Matrix transformMatrix;
        public Matrix TransformMatrix
        {
            get { return transformMatrix; }
        }

        /// <summary>
        /// Set by the first Touch; after that Touch does nothing and GetColor switches away from
        /// white.
        /// </summary>
        bool touched = false;

        BoundingBox bounds;
        public BoundingBox Bounds
        {
            get { return bounds; }
        }

        Color color;

        #endregion

        public Block(Vector3 position, int width, int height, int depth, float fallSpeed, Color color)
        {
            this.position = position;
            this.height = height;
            this.scaleMatrix = Matrix.CreateScale(width, height, depth);
            this.transformMatrix = scaleMatrix * Matrix.CreateTranslation(position);
            this.fallSpeed = fallSpeed;
            this.color = color;

            isBonus = false;

            // Bounds span 10 world units per scale unit, centred on position in X and Y but
            // running from position.Z to position.Z + depth*10 in Z; e.g. width 2 gives X from
            // position.X-10 to position.X+10.
            this.bounds = new BoundingBox(position - new Vector3(width * 5, height * 5, 0), position + new Vector3(width * 5, height * 5, depth * 10));
        }

        /// <summary>
        /// Bonus blocks are one unit on each axis, and the int is cast directly to BonusType.
        /// </summary>
        public Block(Vector3 position, float fallSpeed, Color color, int bonus)
        {
            this.position = position;
            this.height = 1;
            this.scaleMatrix = Matrix.CreateScale(1, 1, 1);
            this.transformMatrix = scaleMatrix * Matrix.CreateTranslation(position);
            this.fallSpeed = fallSpeed;
            this.color = color;

            isBonus = true;
            this.bonus = (BonusType)bonus;

            this.bounds = new BoundingBox(position - new Vector3(5, 5, 0), position + new Vector3(5, 5, 10));
        }

        /// <summary>
        /// In Height mode plain blocks always show their colour and bonus blocks are white until
        /// touched; in any other mode every block is white until touched, then shows its colour.
        /// </summary>
        public Color GetColor(GameMode mode)
        {
            if (mode == GameMode.Height)
            {
                if (!isBonus)
                    return color;
                else
                {
                    if (!touched)
                        return Color.White;
                    else
                        return color;
                }
            }
            else
            {
                if (touched)
                    return color;
                else
                    return Color.White;
            }
        }

        public void Touch(GameplayScreen game)
        {
            // Repeated contacts neither add score again nor reapply the bonus.
            if (!touched)
            {
                touched = true;

                if (game.Mode == GameMode.Paint)
                    game.Score += 1;

                if (isBonus)
                    game.ApplyBonus(bonus);
            }
        }

        public void Update(float deltaTime)
        {
            float movement = fallSpeed * deltaTime;

            this.position.Y -= movement;
            this.transformMatrix = scaleMatrix * Matrix.CreateTranslation(position);
            // The bounds move by the same amount so collision tests match the drawn position.
            bounds.Min.Y -= movement;
            bounds.Max.Y -= movement;
        }

        public bool CheckCollision(BoundingBox otherBounds)
        {
            // Strict overlap on all three axes; boxes that only share a face do not collide.
            if (otherBounds.Max.Y > bounds.Min.Y && bounds.Max.Y > otherBounds.Min.Y)
            {
                if (otherBounds.Max.X > bounds.Min.X && bounds.Max.X > otherBounds.Min.X)
                {
                    if (otherBounds.Max.Z > bounds.Min.Z && bounds.Max.Z > otherBounds.Min.Z)
                    {
                        // Puts the centre at the other box's top plus half this block's height, so
                        // its bottom rests on that top; e.g. other top 40, height 2: centre 50,
                        // Min.Y 40.
                        float difference = (otherBounds.Max.Y + (this.height * 5)) - this.position.Y;
                        this.position.Y += difference;
                        this.transformMatrix = scaleMatrix * Matrix.CreateTranslation(position);
                        bounds.Min.Y += difference;
                        bounds.Max.Y += difference;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
