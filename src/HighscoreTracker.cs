/*
 * Draws a score panel right-aligned in the top of the safe area: the next higher table score to
 * beat, or the player's own score labelled as the highscore once none is higher, with the player's
 * current score below it. The cached target is refreshed only when the player reaches it. A score
 * of -1 marks that no higher entry exists, and after that the target is never looked up again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FallingBlocks
{
    class HighscoreTracker
    {
        Highscore nextHighscore;

        public HighscoreTracker()
        {
            // The default struct has score 0, so the first Draw with a nonnegative score fetches a
            // real target.
            nextHighscore = new Highscore();
        }

        public void Draw(ScreenManager screenManager, SpriteBatch spriteBatch, SpriteFont scoreFont, Rectangle safeArea, Highscore playerScore)
        {
            // Ties count as reaching the target because GetNextScore only returns strictly higher
            // scores.
            if (playerScore.score >= nextHighscore.score && nextHighscore.score != -1)
                nextHighscore = screenManager.HighscoreTable.GetNextScore(playerScore.score);

            string text;
            if (nextHighscore.score != -1)
            {
                text = "Next Highscore - " + nextHighscore.playerName + " - " + nextHighscore.score.ToString();
                // X is the safe-area right edge minus the text width, which right-aligns the line.
                spriteBatch.DrawString(scoreFont, text,
                    new Vector2((safeArea.Right - scoreFont.MeasureString(text).X), safeArea.Top + scoreFont.LineSpacing/2),
                    Color.Black, 0.0f, new Vector2(0, scoreFont.LineSpacing / 2), 1.0f, SpriteEffects.None, 0);
            }
            else
            {
                text = "Highscore - " + playerScore.playerName + ": " + playerScore.score.ToString();
                spriteBatch.DrawString(scoreFont, text,
                    new Vector2((safeArea.Right - scoreFont.MeasureString(text).X), safeArea.Top + scoreFont.LineSpacing / 2),
                    Color.Black, 0.0f, new Vector2(0, scoreFont.LineSpacing / 2), 1.0f, SpriteEffects.None, 0);
            }

            text = "Your Score: " + playerScore.score.ToString();
            // The second line sits one and a half line spacings below the first.
            spriteBatch.DrawString(scoreFont, text,
                new Vector2((safeArea.Right - scoreFont.MeasureString(text).X), safeArea.Top + (scoreFont.LineSpacing * 1.5f) + scoreFont.LineSpacing/2),
                Color.Black, 0.0f, new Vector2(0, scoreFont.LineSpacing / 2), 1.0f, SpriteEffects.None, 0);

        }
    }
}
