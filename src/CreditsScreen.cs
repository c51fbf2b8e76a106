using Microsoft.Xna.Framework;

namespace FallingBlocks
{
    /// <summary>
    /// Shows the credits picture the way HelpScreen shows a page; being no help page, advancing
    /// closes it, and so does cancel.
    /// </summary>
    class CreditsScreen : HelpScreen
    {
        public CreditsScreen()
            : base("Credits")
        {
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;
            if (ScreenState == FallingBlocks.ScreenState.Active && input.IsMenuCancel(ControllingPlayer, out playerIndex))
                ExitScreen();
            else
                base.HandleInput(gameTime, input);
        }
    }
}
