namespace FallingBlocks
{
    /// <summary>
    /// The values index HighscoreTable's five lists, so they run from 0 to 4.
    /// </summary>
    public enum Difficulty
    {
        Casual,
        Easy,
        Medium,
        Hard,
        Insane
    }
}
