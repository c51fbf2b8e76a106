/*
 * Lists the four shapes a cell can be drawn as.
 */
namespace FallingBlocks
{
    public enum CellShapeType
    {
        Ball,
        Square,
        Triangle,
        Diamond
    }
}
