#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        private GameMode mode;
        private Difficulty difficulty;
        /// <summary>
        /// Kept so the score reached so far can be saved to the table on restart.
        /// </summary>
        private Highscore playerScore;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen(GameplayScreen screen, Highscore playerScore)
            : base("Paused")
        {
            // record the current game
            mode = screen.Mode;
            difficulty = screen.Difficulty;

            // store the highscore
            this.playerScore = playerScore;

            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry helpMenuEntry = new MenuEntry("Help");
            MenuEntry restartGameMenuEntry = new MenuEntry("Restart Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Back to Main Menu");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += ResumeGameMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            helpMenuEntry.Selected += HelpMenuEntrySelected;
            restartGameMenuEntry.Selected += RestartGameMenuEntrySelected;
            quitGameMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(helpMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }


        #region Handle Input

        /// <summary>
        /// Event handler for when the Resume Game menu entry is selected.
        /// </summary>
        void ResumeGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Screens open on the index of the player who selected the entry, not only
            // ControllingPlayer.
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        void HelpMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Always shows Height mode help, whatever the current mode.
            ScreenManager.AddScreen(new HelpScreen("HeightModeHelp"), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Restart Game menu entry is selected.
        /// </summary>
        void RestartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ConfirmationScreen confirmationScreen = new ConfirmationScreen("restart");
            confirmationScreen.Accepted += ConfirmRestartMessageBoxAccepted;
            // Restarting needs confirmation and is not done directly here.
            ScreenManager.AddScreen(confirmationScreen, ControllingPlayer);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "restart" confirmation
        /// message box.
        /// </summary>
        void ConfirmRestartMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // insert the score into the appropriate highscore table
            ScreenManager.HighscoreTable.SetScore(playerScore);

            // Restarts with seed 0, not this game's seed.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                new GameplayScreen(mode, difficulty, 0));
        }


        /// <summary>
        /// When the user cancels the menu, ask if they really want to quit the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Leaving needs confirmation too; the Back to Main Menu entry goes through this
            // method.
            ConfirmationScreen confirmationScreen = new ConfirmationScreen("leave");
            confirmationScreen.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmationScreen, playerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "goto main menu" confirmation
        /// message box.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Goes to the main menu without saving the current score to the highscore table.
            LoadingScreen.Load(ScreenManager, false, null,
                               new TowerBackgroundScreen(),
                               new MainMenuScreen());
        }

        #endregion
    }
}
