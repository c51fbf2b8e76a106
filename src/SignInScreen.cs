#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Makes sure of a signed-in gamer for the controlling player before a game: where there is
    /// none, the guide's sign-in is shown. When that is over, signed in or not, ActionsCompleted
    /// is raised once and the screen exits. A signed-in gamer's sign-out then leads back to the
    /// main menu.
    /// </summary>
    class SignInScreen : GameScreen
    {
        bool signInShown;

        /// <summary>
        /// Raised once the sign-in is over.
        /// </summary>
        public event EventHandler<EventArgs> ActionsCompleted;

        public SignInScreen()
        {
            IsPopup = true;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Wait while the guide is open, and do it all only once.
            if (IsExiting || Guide.IsVisible)
                return;

            PlayerIndex player = ControllingPlayer.Value;

            if (Gamer.SignedInGamers[player] == null && !signInShown)
            {
                signInShown = true;
                Guide.ShowSignIn(1, false);
                return;
            }

            if (Gamer.SignedInGamers[player] != null)
                ScreenManager.HandleSignOut(player);

            if (ActionsCompleted != null)
                ActionsCompleted(this, EventArgs.Empty);

            ExitScreen();
        }
    }
}
