/*
 * A player name and score whose CompareTo reverses the usual order, so sorting puts higher scores
 * first.
 */
using System;

namespace FallingBlocks
{
    public struct Highscore : IComparable<Highscore>
    {
        public string playerName;
        public int score;

        public Highscore(int score)
        {
            playerName = "Guest";
            this.score = score;
        }

        public Highscore(string playerName)
        {
            this.playerName = playerName;
            this.score = 0;

        }

        public int CompareTo(Highscore obj)
        {
            // The arguments are swapped so List.Sort gives descending order.
            return obj.score.CompareTo(score);
        }
    };
}
