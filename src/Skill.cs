/*
 * Tracks one player ability that has a cooldown and an optional charge count, and draws its HUD
 * icon. UseSkill succeeds only after more than cooldownTime seconds have built up through Update
 * since the last attempt, and it spends a charge unless the skill is infinite; AddAmount refills
 * the charges. Draw picks its colours from the same timer: red early in the cooldown or when no
 * charges are left, fading back over the last second, then green or white when ready, depending on
 * whether the caller marks the skill active.
 */
#region Using Statements

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

#endregion

namespace FallingBlocks
{
    class Skill
    {
        private Vector2 origin;
        private Vector2 position;
        private Texture2D icon;
        private string name;
        private float cooldownTime;
        private float timeSinceUse;
        private int amount;
        /// <summary>
        /// Set when a use is tried with zero charges; only AddAmount clears it, and Draw keeps the
        /// icon red while it is set.
        /// </summary>
        private bool noneLeft;
        private bool isInfinite;
        /// <summary>
        /// When true, the count sits to the right of the icon and the name to the left; otherwise
        /// the two swap sides.
        /// </summary>
        private bool textOnRight;

        public Skill(Vector2 position, Texture2D icon, string name, float cooldownTime, int amount, bool isInfinite, bool textOnRight)
        {
            this.position = position;
            this.icon = icon;
            this.name = name;
            this.cooldownTime = cooldownTime;
            // Starting the timer at the full cooldown makes the skill look ready, but UseSkill
            // needs the timer to be strictly greater, so one Update with positive time must run
            // before the first use.
            this.timeSinceUse = cooldownTime;
            this.amount = amount;
            this.isInfinite = isInfinite;
            this.textOnRight = textOnRight;
        }

        public void Update(float deltaTime)
        {
            timeSinceUse += deltaTime;
        }

        public void AddAmount(int amount)
        {
            // An amount of −1 is replaced rather than added to, so it does not reduce the new
            // total.
            if (this.amount == -1)
                this.amount = amount;
            else
                this.amount += amount;
            noneLeft = false;
        }

        public bool UseSkill()
        {
            if (!isInfinite)
            {
                // Once the cooldown has passed, the timer restarts even when no charge is left, so
                // a failed attempt at zero charges still starts a new cooldown and marks the skill
                // empty.
                if (timeSinceUse > cooldownTime)
                {
                    timeSinceUse = 0;
                    if (amount > 0)
                    {
                        amount--;
                        return true;
                    }
                    else if (amount == 0)
                        noneLeft = true;
                }
            }
            else if (timeSinceUse > cooldownTime)
            {
                timeSinceUse = 0;
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont font, bool isActive)
        {
            // Putting the origin at the texture's centre makes position the centre of the icon.
            origin = new Vector2(icon.Width / 2, icon.Height / 2);
            if (textOnRight)
            {
                // With a three-second cooldown, the icon stays red for the first two seconds after
                // a use.
                if (timeSinceUse < cooldownTime - 1f || noneLeft)
                {
                    spriteBatch.Draw(icon, position, null, Color.Red, 0, origin, 1, SpriteEffects.None, 0);
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position + new Vector2(30, 0), Color.Red, 0, new Vector2(0, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                    // Using the name's measured width as its origin right-aligns the name 30
                    // pixels to the left of the icon.
                    spriteBatch.DrawString(font, name, position - new Vector2(30, 0), Color.Black, 0, new Vector2(font.MeasureString(name).X, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
                else if (timeSinceUse < cooldownTime)
                {
                    // The weight cooldownTime − timeSinceUse falls from 1 to 0 over the last
                    // second, so the colour fades from red to the ready colour; at 2.5 seconds
                    // into a 3-second cooldown it is halfway. The name fades out over the same
                    // second and is not drawn at all once the skill is ready.
                    spriteBatch.Draw(icon, position, null, Color.Lerp(isActive ? Color.Green : Color.White, Color.Red, (cooldownTime - timeSinceUse)), 0, origin, 1, SpriteEffects.None, 0);
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position + new Vector2(30, 0), Color.Lerp(isActive ? Color.Green : Color.Black, Color.Red, (cooldownTime - timeSinceUse)), 0, new Vector2(0, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, name, position - new Vector2(30, 0), Color.Lerp(Color.Transparent, Color.Black, (cooldownTime - timeSinceUse)), 0, new Vector2(font.MeasureString(name).X, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(icon, position, null, isActive ? Color.Green : Color.White, 0, origin, 1, SpriteEffects.None, 0);
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position + new Vector2(30, 0), isActive ? Color.Green : Color.Black, 0, new Vector2(0, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
            }
            else
            {
                if (timeSinceUse < cooldownTime - 1f || noneLeft)
                {
                    spriteBatch.Draw(icon, position, null, Color.Red, 0, origin, 1, SpriteEffects.None, 0);
                    // Using the count's measured width as its origin right-aligns the count to the
                    // left of the icon, mirroring the other layout.
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position - new Vector2(30, 0), Color.Red, 0, new Vector2(font.MeasureString(amount.ToString()).X, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, name, position + new Vector2(30, 0), Color.Black, 0, new Vector2(0, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
                else if (timeSinceUse < cooldownTime)
                {
                    spriteBatch.Draw(icon, position, null, Color.Lerp(isActive ? Color.Green : Color.White, Color.Red, (cooldownTime - timeSinceUse)), 0, origin, 1, SpriteEffects.None, 0);
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position - new Vector2(30, 0), Color.Lerp(isActive ? Color.Green : Color.Black, Color.Red, (cooldownTime - timeSinceUse)), 0, new Vector2(font.MeasureString(amount.ToString()).X, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, name, position + new Vector2(30, 0), Color.Lerp(Color.Transparent, Color.Black, (cooldownTime - timeSinceUse)), 0, new Vector2(0, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(icon, position, null, isActive ? Color.Green : Color.White, 0, origin, 1, SpriteEffects.None, 0);
                    if (!isInfinite)
                        spriteBatch.DrawString(font, amount.ToString(), position - new Vector2(30, 0), isActive ? Color.Green : Color.Black, 0, new Vector2(font.MeasureString(amount.ToString()).X, font.LineSpacing / 2), 1, SpriteEffects.None, 0);
                }
            }
        }
    }
}
