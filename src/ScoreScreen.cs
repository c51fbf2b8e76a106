using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace FallingBlocks
{
    class ScoreScreen : GameScreen
    {
        #region Fields

        // content manager
        private ContentManager content;

        // 2D graphics
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private SpriteFont scoreFont;
        private Vector2 centreScreen;
        private Vector2 origin;

        // background
        private Texture2D background;

        // highscores
        private int highscorePosition;
        private Highscore playerScore;
        private List<Highscore> highscores;

        #endregion

        #region Init

        /// <summary>
        /// Constructs the ScoreScreen, sets transition
        /// </summary>
        public ScoreScreen(Highscore playerScore)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Index of the first of the five visible highscore rows.
            highscorePosition = 0;
            this.playerScore = playerScore;
        }

        /// <summary>
        /// Load content
        /// </summary>
        public override void LoadContent()
        {
            // create the content manager used to manage content
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // convenience
            spriteBatch = ScreenManager.SpriteBatch;
            font = content.Load<SpriteFont>("ScoreScreenFont");
            scoreFont = content.Load<SpriteFont>("scoreFont");
            centreScreen = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2);

            // load the background
            background = content.Load<Texture2D>("Scores");
            origin = new Vector2(background.Width / 2, background.Height / 2);

            // load the scores
            ScreenManager.HighscoreTable.SetScore(playerScore);
            highscores = ScreenManager.HighscoreTable.GetHighscores();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Handles input for the scores screen - esc goes back to menu.
        /// </summary>
        /// <param name="input">the input state</param>
        /// <param name="gameTime">the time</param>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // decode the player
            PlayerIndex playerIndex;

            // Both select and cancel go back to the main menu; the score was already saved in
            // LoadContent.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex) ||
                input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // go back to the main menu
                LoadingScreen.Load(ScreenManager, false, null,
                               new TowerBackgroundScreen(),
                               new MainMenuScreen());
            }

            // scrolling through highscores
            if (input.IsMenuDown(ControllingPlayer))
            {
                // Scrolls only while more than five entries remain below the top row, so the last
                // page always shows five rows when there are at least five.
                if (highscores.Count - highscorePosition > 5)
                    highscorePosition++;
            }
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Stops at the top of the list.
                if (highscorePosition > 0)
                    highscorePosition--;
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the scores screen
        /// </summary>
        /// <param name="gameTime">the time</param>
        public override void Draw(GameTime gameTime)
        {
            // start the 2D view
            spriteBatch.Begin();

            // draw the background
            spriteBatch.Draw(background, centreScreen, null, Color.White, 0, origin, 1, SpriteEffects.None, 0);

            // draw the players score
            string drawString = playerScore.score.ToString();
            spriteBatch.DrawString(font, drawString,
                new Vector2(centreScreen.X, 250),
                Color.White, 0,
                new Vector2(font.MeasureString(drawString).X / 2, 0),
                1, SpriteEffects.None, 0);

            // draw the highscores
            for (int i = highscorePosition; i < highscorePosition + 5 && i < highscores.Count; i++)
            {
                // create the formatted string
                drawString = highscores[i].playerName + " ";
                // Pads the name with dashes so name plus score come to about 40 characters.
                // Example: a 4 digit score pads the name to 36 characters, and longer names are
                // not cut short.
                drawString = drawString.PadRight(40 - highscores[i].score.ToString().Length, '-') + " "
                                         + highscores[i].score.ToString();

                // draw it
                spriteBatch.DrawString(scoreFont, drawString,
                                       new Vector2(285, 410 + ScreenManager.Font.LineSpacing * (i - highscorePosition)),
                                       Color.White, 0, 
                                       new Vector2(0, ScreenManager.Font.LineSpacing / 2),
                                       1, SpriteEffects.None, 0);
            }

            // end the 2D view
            spriteBatch.End();
        }
        #endregion
    }
}
