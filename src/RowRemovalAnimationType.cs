/*
 * Repeats AnimationType's first seven members in the same order, so their integer values, 0 to 6,
 * match.
 */
using System;

namespace FallingBlocks
{
    public enum RowRemovalAnimationType
    {
        Blink,
        FadeOut,
        SlideOff,
        SinkIn,
        SuckIn,
        Explode,
        Random
    }
}
