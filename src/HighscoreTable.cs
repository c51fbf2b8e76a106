/*
 * Holds score lists for two game modes, five per mode, indexed by the Difficulty value.
 * SetGameModeAndDifficulty picks which list the other methods use, so it must be called before
 * reading or adding scores. SetScore appends and re-sorts, keeping each list in descending order,
 * and GetNextScore relies on that order.
 */
using System;
using System.Collections.Generic;

namespace FallingBlocks
{
    public class HighscoreTable
    {
        GameMode currentMode;
        Difficulty difficulty;

        List<Highscore>[] heightHighscores;
        List<Highscore>[] paintHighscores;

        public HighscoreTable()
        {
            // Five slots per mode, so a Difficulty whose integer value is 5 or more is out of
            // range.
            heightHighscores = new List<Highscore>[5];
            paintHighscores = new List<Highscore>[5];

            for (int i = 0; i < 5; i++)
            {
                heightHighscores[i] = new List<Highscore>();
                paintHighscores[i] = new List<Highscore>();
            }
        }

        public void SetGameModeAndDifficulty(GameMode currentMode, Difficulty difficulty)
        {
            this.currentMode = currentMode;
            this.difficulty = difficulty;
        }

        /// <summary>
        /// Returns the live list, so changes made through it change the table.
        /// </summary>
        public List<Highscore> GetHighscores()
        {
            if (currentMode == GameMode.Height)
                return heightHighscores[(int)difficulty];
            return paintHighscores[(int)difficulty];
        }

        public Highscore GetNextScore(int score)
        {
            if (currentMode == GameMode.Height)
            {
                // Walks from the lowest score upward and returns the first strictly greater one,
                // the smallest score above the given one; e.g. list 90, 70, 50 and score 60 gives
                // 70. With none higher, the result has score -1.
                for (int i = heightHighscores[(int)difficulty].Count - 1; i >= 0; i--)
                    if (heightHighscores[(int)difficulty][i].score > score)
                        return heightHighscores[(int)difficulty][i];
            }
            else
            {
                for (int i = paintHighscores[(int)difficulty].Count - 1; i >= 0; i--)
                    if (paintHighscores[(int)difficulty][i].score > score)
                        return paintHighscores[(int)difficulty][i];
            }
            return new Highscore(-1);
        }

        public void SetScore(Highscore highscore)
        {
            if (currentMode == GameMode.Height)
            {
                heightHighscores[(int)difficulty].Add(highscore);
                // Re-sorting after each add keeps descending order; equal scores have no fixed
                // order because List.Sort is unstable.
                heightHighscores[(int)difficulty].Sort();
            }
            else
            {
                paintHighscores[(int)difficulty].Add(highscore);
                paintHighscores[(int)difficulty].Sort();
            }
        }
    }
}
