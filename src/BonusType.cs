namespace FallingBlocks
{
    /// <summary>
    /// The five bonuses a bonus block can give; Block casts a number from 0 to 4 to it.
    /// </summary>
    public enum BonusType
    {
        IncreaseJump,
        SlowBlockFallSpeed,
        SlowTime,
        ExtraLazers,
        ExtraWarps
    }
}
