#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Non-null only while the purchase entry is in the menu.
        /// </summary>
        MenuEntry purchaseMenuEntry;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("Main Menu")
        {
            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("Play Game");
            MenuEntry helpMenuEntry = new MenuEntry("Help");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            helpMenuEntry.Selected += HelpMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            // Exit goes through OnCancel, so it asks for confirmation just as the back input does.
            exitMenuEntry.Selected += OnCancel;
            
            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(helpMenuEntry);
            MenuEntries.Add(creditsMenuEntry);

            // The purchase entry is added before Exit, so Exit stays last.
            if (Guide.IsTrialMode)
            {
                purchaseMenuEntry = new MenuEntry("Purchase Game");
                purchaseMenuEntry.Selected += PurchaseMenuEntrySelected;
                MenuEntries.Add(purchaseMenuEntry);
            }

            MenuEntries.Add(exitMenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            ScreenManager.StopHandlingSignOut();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // When trial mode ends, the purchase entry is removed on the next update and the
            // selection goes back to the first entry, so it cannot point past the shorter list.
            if (purchaseMenuEntry != null && !Guide.IsTrialMode)
            {
                MenuEntries.Remove(purchaseMenuEntry);
                purchaseMenuEntry = null;
                selectedEntry = 0;
            }
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Mode selection opens only after the sign-in screen raises ActionsCompleted, for the
            // player who chose Play Game.
            SignInScreen signInScreen = new SignInScreen();
            signInScreen.ActionsCompleted += delegate(object sender2, EventArgs e2)
            {
                ScreenManager.AddScreen(new ModeSelectionScreen(),
                    e.PlayerIndex);
            };
            this.ScreenManager.AddScreen(signInScreen, e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Help menu entry is selected.
        /// </summary>
        void HelpMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // A null controlling player lets any controller page through help; the chain starts at
            // the Height mode page.
            ScreenManager.AddScreen(new HelpScreen("HeightModeHelp"), null);
        }

        /// <summary>
        /// Event handler for when the Credits menu entry is selected.
        /// </summary>
        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CreditsScreen(), null);
        }

        void PurchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The marketplace opens only for a player signed in to Live; otherwise the selection
            // does nothing.
            if (Gamer.SignedInGamers[e.PlayerIndex] != null && Gamer.SignedInGamers[e.PlayerIndex].IsSignedInToLive)
                Guide.ShowMarketplace(e.PlayerIndex);
        }

        /// <summary>
        /// On the main menu, cancelling asks to quit through a confirmation screen instead of
        /// leaving the menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ConfirmationScreen confirmQuitMessageBox = new ConfirmationScreen("quit");

            confirmQuitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, playerIndex);
        }

        private void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Accepting the confirmation exits the whole game.
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
