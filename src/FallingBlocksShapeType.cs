/*
 * Lists the eight block shapes, from Square to SlashShape.
 */
namespace FallingBlocks
{
    public enum FallingBlocksShapeType
    {
        Square,
        LShape,
        LLShape,
        ZShape,
        ZZShape,
        TShape,
        IShape,
        SlashShape
    }
}
