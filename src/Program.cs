#region Using Statements


#endregion

namespace FallingBlocks
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            using (FallingBlocksGame game = new FallingBlocksGame())
            {
                game.Run();
            }
        }
    }
#endif
}
