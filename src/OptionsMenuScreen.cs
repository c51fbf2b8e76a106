#region Using Statements

using Microsoft.Xna.Framework;

#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Menu for look settings stored on the screen manager, so changes apply to every screen that
    /// reads them.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        private MenuEntry sensitivityMenuEntry;
        private MenuEntry invertYMenuEntry;

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            // Create our menu entries.
            sensitivityMenuEntry = new MenuEntry(string.Empty);
            // Entries start with empty text because SetMenuEntryText fills in both labels from the
            // current settings.
            invertYMenuEntry = new MenuEntry(string.Empty);

            SetMenuEntryText();

            MenuEntry back = new MenuEntry("Back");

            // Hook up menu event handlers.
            sensitivityMenuEntry.Selected += SensitivityMenuEntrySelected;
            invertYMenuEntry.Selected += InvertYMenuEntrySelected;
            back.Selected += OnCancel;
            
            // Add entries to the menu.
            MenuEntries.Add(sensitivityMenuEntry);
            MenuEntries.Add(invertYMenuEntry);
            MenuEntries.Add(back);
        }


        /// <summary>
        /// Called after every change so the labels always show the current stored values.
        /// </summary>
        private void SetMenuEntryText()
        {
            sensitivityMenuEntry.Text = "Sensitivity: " + ScreenManager.Sensitivity.ToString();
            invertYMenuEntry.Text = "Invert Y Axis: " + ScreenManager.InvertY.ToString();
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Decreases the sensitivity when the menu is moved left on the Sensitivity entry.
        /// </summary>
        protected override void OnMenuLeft(int entryIndex, PlayerIndex playerIndex)
        {
            // Only entry 0, sensitivity, reacts to left and right; the other entries ignore them
            // but still refresh their text.
            if (selectedEntry == 0)
            {
                ScreenManager.Sensitivity--;
                // Sensitivity stays within 1 to 20 and wraps, so pressing left at 1 gives 20.
                if (ScreenManager.Sensitivity < 1)
                    ScreenManager.Sensitivity = 20;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Increases the sensitivity when the menu is moved right on the Sensitivity entry.
        /// </summary>
        protected override void OnMenuRight(int entryIndex, PlayerIndex playerIndex)
        {
            if (selectedEntry == 0)
            {
                // Wraps the other way, so pressing right at 20 gives 1.
                ScreenManager.Sensitivity++;
                if (ScreenManager.Sensitivity > 20)
                    ScreenManager.Sensitivity = 1;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the Sensitivity menu entry is selected.
        /// </summary>
        void SensitivityMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Selecting the entry steps upward with the same wrap as moving right.
            ScreenManager.Sensitivity++;
            if (ScreenManager.Sensitivity > 20)
                ScreenManager.Sensitivity = 1;
            SetMenuEntryText();
        }


        /// <summary>
        /// Event handler for when the Invert Y Axis menu entry is selected.
        /// </summary>
        void InvertYMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.InvertY = !ScreenManager.InvertY;
            SetMenuEntryText();
        }
        #endregion
    }
}
