/*
 * Names each kind of animation: row-removal effects, piece moves, pause, end of game, error, and
 * None.
 */
using System;

namespace FallingBlocks
{
    public enum AnimationType
    {
        Blink,
        FadeOut,
        SlideOff,
        SinkIn,
        SuckIn,
        Explode,
        Random,
        Rotate,
        Left,
        Right,
        FastDown,
        Pause,
        EndGame,
        Error,
        None
    }
}
