#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class ConfirmationScreen : MenuScreen
    {
        #region Events

        /// <summary>
        /// Event raised when the user selects yes on the message box.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor lets the caller specify the action being confirmed,
        /// and adds Yes/No menu entries.
        /// </summary>
        public ConfirmationScreen(string action)
            : base("Are you sure you want to " + action + "?")
        {
            // Yes is entry 0 and No is entry 1; selectedEntry relies on this order.
            MenuEntry yesMenuEntry = new MenuEntry("Yes");
            MenuEntry noMenuEntry = new MenuEntry("No");

            yesMenuEntry.Selected += YesMenuEntrySelected;
            noMenuEntry.Selected += NoMenuEntrySelected;

            MenuEntries.Add(yesMenuEntry);
            MenuEntries.Add(noMenuEntry);

            // Starts on No so an accidental confirm press does not carry out the action.
            selectedEntry = 1;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Yes menu entry is selected.
        /// </summary>
        public void YesMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Accepted is raised without closing this screen; the handlers load a new screen
            // through LoadingScreen instead.
            if (Accepted != null)
                Accepted(this, e);
        }

        /// <summary>
        /// Event handler for when the No menu entry is selected.
        /// </summary>
        public void NoMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // No behaves like cancel and just closes this screen.
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Responds to user escape presses by closing the message box.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        #endregion
    }
}
