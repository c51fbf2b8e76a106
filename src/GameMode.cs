namespace FallingBlocks
{
    /// <summary>
    /// Height mode scores the height climbed; Paint mode scores each block touched.
    /// </summary>
    public enum GameMode
    {
        Height,
        Paint
    }
}
