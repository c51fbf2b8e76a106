/*
 * Pairs an AnimationType with an MciPlayer in one mutable holder, and either property can be
 * replaced after construction.
 */
namespace FallingBlocks
{
    internal class FallingBlocksSoundPlayer
    {
        private AnimationType _animationtype;
        private MciPlayer _player;

        internal AnimationType Animationtype
        {
            get { return _animationtype; }
            set { _animationtype = value; }
        }

        internal MciPlayer Player
        {
            get { return _player; }
            set { _player = value; }
        }

        internal FallingBlocksSoundPlayer()
        {
            // The parameterless form gives an empty pairing: AnimationType.None and no player.
            _animationtype = AnimationType.None;
            _player = null;
        }

        /// <summary>
        /// Stores both arguments as given, with no null check on the player.
        /// </summary>
        internal FallingBlocksSoundPlayer(AnimationType animationtype, MciPlayer player)
        {
            _animationtype = animationtype;
            _player = player;
        }
    }
}
