#region File Description
//-----------------------------------------------------------------------------
// MenuEntry.cs
//
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        #region Variables

        /// <summary>
        /// The text of the menuEntry
        /// </summary>
        string text;

        /// <summary>
        /// The true if this entry can be selected
        /// </summary>
        bool canBeSelected;

        //bool that determines if this menuentry is visible or not in trialmode (if true, it's not visible)
        //Remember to update the canBeSelected according to the trialmode
        bool notInTrial;

        //A tweening float that fades between selected and non-selected fonts
        float selectionFade;

        //The position of the entry
        Vector2 position;

        //Handler that is raised when this entry is selected, to be used by other screens/entries
        EventHandler<PlayerIndexEventArgs> selected;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// If this menu entry can be selected
        /// </summary>
        public bool CanBeSelected
        { 
            get { return canBeSelected; } 
            set { canBeSelected = value; } 
        }

        /// <summary>
        /// If this menu entry is to be invisibe in Trial mode
        /// </summary>
        public bool NotInTrial
        {
            get { return notInTrial; }
            set { notInTrial = value; }
        }

        /// <summary>
        /// Gets the current fade value that the entry uses. This can be used when
        /// creating a derived class of MenuEntry, to manipulate how it will fade
        /// between selected and not selected.
        /// </summary>
        protected float SelectionFade
        {
            get { return selectionFade; }
        }


        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected
        {
            // Handlers are kept in one combined delegate; removing a handler that was never added
            // leaves it unchanged.
            add { selected += value; }
            remove { selected -= value; }
        }


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // Nothing happens when no handler is attached.
            if (selected != null)
                selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion

        #region Constructor and Methods

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
            canBeSelected = true;
            notInTrial = false;
        }

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // Multiplying by 4 makes a full fade take a quarter of a second; the value stays
            // between 0 and 1.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }


        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            Color color;

            // In trial mode this only greys the entry out; whether it can still be chosen depends
            // on CanBeSelected.
            if (Guide.IsTrialMode && notInTrial)
                color = isSelected ? new Color(191,191,0) : Color.DimGray;
            else
                color = isSelected ? Color.Yellow : Color.White;

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;

            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // The bar's origin puts its left edge 50 pixels left of the entry position and centres
            // it vertically on that position.
            Vector2 origin = new Vector2(50, screenManager.MenuBar.Height/2);

            spriteBatch.Draw(screenManager.MenuBar, position, null, Color.White, 0, origin, 1, SpriteEffects.None, 0);

            // The text starts at the entry position and is centred vertically on it, in line with
            // the bar.
            origin = new Vector2(0, font.LineSpacing / 2);
            spriteBatch.DrawString(font, text, position, color,
                                    0, origin, 1, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // The height comes from the font line spacing alone, so a taller menu bar can overlap
            // the next entry.
            return screen.ScreenManager.Font.LineSpacing;
        }

        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // The width measures the text only, not the bar drawn behind it.
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }

        #endregion
    }
}
