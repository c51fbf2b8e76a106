#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Menu to choose the game mode and the difficulty before a game starts.
    /// </summary>
    class ModeSelectionScreen : MenuScreen
    {
        private MenuEntry modeMenuEntry;
        private MenuEntry difficultyMenuEntry;

        private GameMode mode = GameMode.Height;
        private Difficulty difficulty = Difficulty.Casual;

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModeSelectionScreen()
            : base("Select Game")
        {
            // The texts are filled in from the current choice by SetMenuEntryText.
            modeMenuEntry = new MenuEntry(string.Empty);
            difficultyMenuEntry = new MenuEntry(string.Empty);

            SetMenuEntryText();

            MenuEntry start = new MenuEntry("Start Game");
            MenuEntry back = new MenuEntry("Back");

            // Hook up menu event handlers.
            modeMenuEntry.Selected += ModeMenuEntrySelected;
            difficultyMenuEntry.Selected += DifficultyMenuEntrySelected;
            start.Selected += StartMenuEntrySelected;
            back.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(modeMenuEntry);
            MenuEntries.Add(difficultyMenuEntry);
            MenuEntries.Add(start);
            MenuEntries.Add(back);
        }

        private void SetMenuEntryText()
        {
            modeMenuEntry.Text = "Game Mode: " + mode.ToString();
            difficultyMenuEntry.Text = "Difficulty: " + difficulty.ToString();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Left changes the mode, or steps the difficulty down, wrapping from Casual to Insane.
        /// </summary>
        protected override void OnMenuLeft(int entryIndex, PlayerIndex playerIndex)
        {
            if (entryIndex == 0)
                ChangeMode();
            else if (entryIndex == 1)
                ChangeDifficulty(-1);
        }

        /// <summary>
        /// Right changes the mode, or steps the difficulty up, wrapping from Insane to Casual.
        /// </summary>
        protected override void OnMenuRight(int entryIndex, PlayerIndex playerIndex)
        {
            if (entryIndex == 0)
                ChangeMode();
            else if (entryIndex == 1)
                ChangeDifficulty(1);
        }

        void ModeMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ChangeMode();
        }

        void DifficultyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ChangeDifficulty(1);
        }

        private void ChangeMode()
        {
            mode = (mode == GameMode.Height) ? GameMode.Paint : GameMode.Height;
            SetMenuEntryText();
        }

        private void ChangeDifficulty(int step)
        {
            difficulty = (Difficulty)(((int)difficulty + step + 5) % 5);
            SetMenuEntryText();
        }

        /// <summary>
        /// Loads the game in the chosen mode and difficulty; seed 0 is a random map.
        /// </summary>
        void StartMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                new GameplayScreen(mode, difficulty, 0));
        }

        #endregion
    }
}
