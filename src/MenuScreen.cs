#region File Description
//-----------------------------------------------------------------------------
// MenuScreen.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Variables

        List<MenuEntry> menuEntries = new List<MenuEntry>();
        string menuTitle;

        //The entry that is selected, subclasses read and set it
        protected int selectedEntry = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuUp(ControllingPlayer))
                MoveSelection(-1);

            if (input.IsMenuDown(ControllingPlayer))
                MoveSelection(1);

            if (input.IsMenuLeft(ControllingPlayer, out playerIndex))
                OnMenuLeft(selectedEntry, playerIndex);

            if (input.IsMenuRight(ControllingPlayer, out playerIndex))
                OnMenuRight(selectedEntry, playerIndex);

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                OnSelectEntry(selectedEntry, playerIndex);
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        /// <summary>
        /// Moves the selection one step, wrapping round the ends and passing over the entries
        /// that can't be selected.
        /// </summary>
        void MoveSelection(int step)
        {
            for (int i = 0; i < menuEntries.Count; i++)
            {
                selectedEntry = (selectedEntry + step + menuEntries.Count) % menuEntries.Count;

                if (menuEntries[selectedEntry].CanBeSelected)
                    break;
            }
        }

        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Handler for when the menu is moved left; does nothing unless a menu overrides it.
        /// </summary>
        protected virtual void OnMenuLeft(int entryIndex, PlayerIndex playerIndex) { }

        /// <summary>
        /// Handler for when the menu is moved right; does nothing unless a menu overrides it.
        /// </summary>
        protected virtual void OnMenuRight(int entryIndex, PlayerIndex playerIndex) { }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the menu entries and places them, sliding them in and out with the transition.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Entries slide in from the left and out to the right.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // The entries line up so their menu bars sit in the middle of the screen.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 position = new Vector2(viewport.Width / 2 - ScreenManager.MenuBar.Width / 2 + 50, 250);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                menuEntry.Update(this, IsActive && (i == selectedEntry), gameTime);

                Vector2 entryPosition = position;
                if (ScreenState == ScreenState.TransitionOn)
                    entryPosition.X -= transitionOffset * 256;
                else
                    entryPosition.X += transitionOffset * 512;

                menuEntry.Position = entryPosition;

                position.Y += menuEntry.GetHeight(this) + 16;
            }
        }

        /// <summary>
        /// Draws the title on its bar, then the menu entries.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // The title slides up out of the screen as the menu transitions off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 titlePosition = new Vector2(viewport.Width / 2, 120 - transitionOffset * 100);
            Vector2 titleBarOrigin = new Vector2(ScreenManager.TitleBar.Width / 2, ScreenManager.TitleBar.Height / 2);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;

            spriteBatch.Begin();

            spriteBatch.Draw(ScreenManager.TitleBar, titlePosition, null, Color.White * TransitionAlpha,
                             0, titleBarOrigin, 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, menuTitle, titlePosition, Color.White * TransitionAlpha,
                                   0, titleOrigin, 1, SpriteEffects.None, 0);

            for (int i = 0; i < menuEntries.Count; i++)
                menuEntries[i].Draw(this, IsActive && (i == selectedEntry), gameTime);

            spriteBatch.End();
        }

        #endregion
    }
}
