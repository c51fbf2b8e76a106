#region File Description
//-----------------------------------------------------------------------------
// StartScreen.cs
//
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

#endregion
namespace FallingBlocks
{
    /// <summary>
    /// This screen is the first screen seen when starting the game on the XBOX 360, it is the only one that
    /// has a real chance of showing the signInScreen, your Gamercard and so on.
    /// </summary>
    class StartScreen : MenuScreen
    {
        /// <summary>
        /// Constructor, which adds a MenuEntry, to start the game
        /// </summary>
        public StartScreen()
            : base("Falling Blocks")
        {
            // Create the menu entry, and link it's 'Selected' event to the instance methode of the class
            MenuEntry startGameMenuEntry = new MenuEntry("Press start to begin");
            // Selecting the entry adds the main menu on top of this screen.
            startGameMenuEntry.Selected += StartGameMenuEntrySelected;

            // Add that menu entry to to the list of menu entries
            MenuEntries.Add(startGameMenuEntry);
        }

        /// <summary>
        /// Event handler for when the start game menu entry is selected.
        /// </summary>
        void StartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            //Add the mainmenu on top of the current screened (the startscreen)
            ScreenManager.AddScreen(new MainMenuScreen(), null);
        }

        /// <summary>
        /// When the user clicks cancel/Escape
        /// </summary>
        /// <param name="playerIndex"></param>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            //Show the confirmation screen
            ConfirmationScreen confirmScreen = new ConfirmationScreen("quit");

            //Add a event handler, if the player actually want to quit
            confirmScreen.Accepted +=
                new EventHandler<PlayerIndexEventArgs>(ConfirmExitMessageBoxAccepted);

            // The confirmation is owned by the player who pressed cancel.
            ScreenManager.AddScreen(confirmScreen, playerIndex);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This lets the game component be
        /// notified when the user wants to quit.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Only reached when the quit confirmation is accepted; cancelling it just closes the
            // popup.
            ScreenManager.Game.Exit();
        }

    }
}
