#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace FallingBlocks
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        // flags used to detect changes in the game
        private bool wasActive;
        private bool gameOver = false;

        // used to load content
        private ContentManager content;

        // the used to render the foreground 
        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;

        /// <summary>
        /// Whole-second value of total game time from the last update, used so player warps update
        /// once per second change.
        /// </summary>
        private int previousSecond;

        // game parameters used in the game
        private GameMode mode;
        private Difficulty difficulty;
        private Highscore score;

        // bonus tracking
        private BonusType? bonus;
        /// <summary>
        /// Counts down from 15 seconds; a negative value means the timed bonus has run out, while
        /// bonus still holds the last type for the HUD.
        /// </summary>
        private TimeSpan bonusTime;

        // 3D content
        private Matrix projection;

        // game set up
        private int seed;
        private int amountToSpawn;
        private double spawnRate;
        private float fallSpeed;
        private double bonusSpawnChance;

        // the point on which a new requirement is necessary
        private int initialIncrease, requirementIncrease, nextRequirement; 

        // the amount of time until a new requirement must be met
        private double requirementTime;
        /// <summary>
        /// Starts at requirementTime plus one second because the game ends once this drops below
        /// one second.
        /// </summary>
        private TimeSpan timeTillNextRequirement;

        // the amount of time until the game starts
        private TimeSpan timeTillGameStarts;

        // used to modulate time
        private float deltaTime;

        // game objects
        private Player player;
        private Map map;

        // the HUD safe area
        private Rectangle hudSafeArea;

        // hud trackers
        private HighscoreTracker highscoreTracker;
        private BlockTracker blockTracker;

        // background elements
        private Skybox skybox;

        // default rasterizer state
        private RasterizerState normalRasterizerState;

        // warning graphic
        private Texture2D warning;
        private Vector2 warningPosition;
        private Vector2 warningOrigin;

        // used to pause the game
        private float pauseAlpha;

        public bool IsGameOver { get { return gameOver; } }
        public GameMode Mode { get { return mode; } }
        public Difficulty Difficulty { get { return difficulty; } }
        /// <summary>
        /// Setter lets Player and Map change the score through this screen.
        /// </summary>
        public int Score { get { return score.score; } set { score.score = value; } }
        public int Seed { get { return seed; } }
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(GameMode mode, Difficulty difficulty, int seed)
        {
            // set game members
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.mode = mode;
            this.difficulty = difficulty;
            this.seed = seed;
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // create the content manager used to manage content
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // convenience
            spriteBatch = ScreenManager.SpriteBatch;
            spriteFont = content.Load<SpriteFont>("scoreFont");

            // find out the game mode tables and the high score
            ScreenManager.HighscoreTable.SetGameModeAndDifficulty(mode, difficulty);

            // init the high score
            try { score = new Highscore((Gamer.SignedInGamers[ControllingPlayer.Value]).Gamertag); }
            catch { score = new Highscore("Guest"); }
            
            // set up the difficulty
            switch (difficulty)
            {
                // Casual has no score targets; requirementTime -1 is harmless because the
                // requirement code is skipped for Casual.
                case Difficulty.Casual:
                    {
                        amountToSpawn = 1;
                        spawnRate = 0.6;
                        fallSpeed = 75f;
                        bonusSpawnChance = 0.1;
                        if (mode == GameMode.Height)
                        {
                            requirementIncrease = -1;
                            nextRequirement = initialIncrease = -1;
                        }

                        else
                        {
                            requirementIncrease = -1;
                            nextRequirement = initialIncrease = -1;
                        }
                        requirementTime = -1;
                    }
                    break;
                case Difficulty.Easy:
                    {
                        amountToSpawn = 1;
                        spawnRate = 0.55;
                        fallSpeed = 75f;
                        bonusSpawnChance = 0.05;
                        if (mode == GameMode.Height)
                        {
                            requirementIncrease = 10;
                            nextRequirement = initialIncrease = 100;
                        }

                        else
                        {
                            requirementIncrease = 2;
                            nextRequirement = initialIncrease = 7;
                        }
                        requirementTime = 30;
                    }
                    break;
                case Difficulty.Medium:
                    {
                        amountToSpawn = 1;
                        spawnRate = 0.35;
                        fallSpeed = 150f;
                        bonusSpawnChance = 0.02;
                        if (mode == GameMode.Height)
                        {
                            requirementIncrease = 20;
                            nextRequirement = initialIncrease = 150;
                        }

                        else
                        {
                            requirementIncrease = 3;
                            nextRequirement = initialIncrease = 7;
                        }
                        requirementTime = 30;
                    }
                    break;
                case Difficulty.Hard:
                    {
                        amountToSpawn = 2;
                        spawnRate = 0.3;
                        fallSpeed = 175f;
                        bonusSpawnChance = 0.01;
                        if (mode == GameMode.Height)
                        {
                            requirementIncrease = 35;
                            nextRequirement = initialIncrease = 200;
                        }

                        else
                        {
                            requirementIncrease = 3;
                            nextRequirement = initialIncrease = 9;
                        }
                        requirementTime = 22;
                    }
                    break;
                case Difficulty.Insane:
                    {
                        amountToSpawn = 3;
                        spawnRate = 0.25;
                        fallSpeed = 200f;
                        bonusSpawnChance = 0.001;
                        if (mode == GameMode.Height)
                        {
                            requirementIncrease = 50;
                            nextRequirement = initialIncrease = 350;
                        }

                        else
                        {
                            requirementIncrease = 5;
                            nextRequirement = initialIncrease = 10;
                        }
                        requirementTime = 18;
                    }
                    break;
            }

            // set up time members
            timeTillNextRequirement = TimeSpan.FromSeconds(requirementTime + 1);
            // Ten seconds of countdown before blocks start moving; Update only lowers this while
            // the screen stays active.
            timeTillGameStarts = TimeSpan.FromSeconds(10);

            // set up 3D projection
            float fieldOfView = MathHelper.PiOver2;
            float nearClipPlane = 1;
            float farClipPlane = 200;
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView,
                ScreenManager.GraphicsDevice.Viewport.AspectRatio,
                nearClipPlane, farClipPlane);


            // get the HUD safe area
            hudSafeArea = ScreenManager.GraphicsDevice.Viewport.TitleSafeArea;

            // load game objects - the player
            player = new Player(ScreenManager.SoundBank, ScreenManager.GraphicsDevice.Viewport.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2);
            player.LoadContent(content, hudSafeArea);

            // set up the map
            map = new Map(ScreenManager.GraphicsDevice, seed, amountToSpawn, spawnRate, fallSpeed, bonusSpawnChance);
            // The far clip plane passed here must match the one used for the projection.
            map.LoadContent(content, ScreenManager.SoundBank, projection, farClipPlane, true);


            // create and load the height tracker
            highscoreTracker = new HighscoreTracker();

            // create and load the block tracker
            blockTracker = new BlockTracker();
            blockTracker.LoadContent(content);

            // create and load the skybox
            skybox = new Skybox();
            skybox.LoadContent(content, projection);


            // get the rasterizer state
            normalRasterizerState = ScreenManager.GraphicsDevice.RasterizerState;

            // load the warning texture
            warning = content.Load<Texture2D>("Warning");
            warningOrigin = new Vector2(warning.Width / 2, warning.Height / 2);
            warningPosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, warningOrigin.Y * 1.5f);

            // prevent the first update from playing the game
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Handles the input.
        /// </summary>   
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // SlowTime halves delta time here too, so player movement runs at the same slowed rate
            // as the map.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int player = (int)ControllingPlayer.Value;

            GamePadState gamePadState = input.CurrentGamePadStates[player];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[player];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                // pause the game and bring up the same menu
                ScreenManager.AddScreen(new PauseMenuScreen(this, score), ControllingPlayer);
            }
            else
            {
                // calculate delta time
                deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // check to see if the bonus slow down time is in effect
                if (bonus.HasValue && bonus.Value == BonusType.SlowTime && bonusTime.TotalMilliseconds >= 0)
                {
                    // Only applies while bonusTime is not negative, so an expired SlowTime stops
                    // slowing the game even though bonus keeps its value.
                    deltaTime /= 2;
                }

                // process player input
                if (bonusTime.TotalMilliseconds >= 0)
                    this.player.HandleInput(deltaTime, input, (int)ControllingPlayer.Value, this, map, bonus);
                else
                    this.player.HandleInput(deltaTime, input, (int)ControllingPlayer.Value, this, map, null);
            }
        }


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false for covered so the screen keeps running its transition while the pause
            // menu is above it; pausing is handled by IsActive.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Fades in over 32 frames while covered and back out over 32 frames when uncovered.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            // always update the player
            player.Update(deltaTime, map, this, IsActive);

            // if not just became active, update things as normal
            if (wasActive && IsActive)
            {
                // update time before game starts
                if (timeTillGameStarts.TotalMilliseconds < 0)
                {
                    // update bonus time remaining
                    if (bonusTime.TotalMilliseconds >= 0)
                        bonusTime = bonusTime.Subtract(gameTime.ElapsedGameTime);

                    // calculate delta time
                    deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // check to see if the bonus slow down time is in effect
                    if (bonus.HasValue && bonus.Value == BonusType.SlowTime && bonusTime.TotalMilliseconds >= 0)
                    {
                        deltaTime /= 2;
                    }

                    // update the map and everything in it
                    if (!gameOver)
                    {
                        // A bonus is passed only while its time remains, so an expired bonus is
                        // not applied.
                        if (bonusTime.TotalMilliseconds >= 0)
                            map.Update(deltaTime, this, player, bonus);
                        else
                            map.Update(deltaTime, this, player, null);
                    }
                    else
                    {
                        // Called every frame after the game ends so the map stops while the score
                        // screen appears.
                        map.GameOver();
                    }

                    // just update the player warps
                    if (gameTime.TotalGameTime.Seconds != previousSecond)
                        player.UpdateWarps();

                    previousSecond = gameTime.TotalGameTime.Seconds;


                    // update the block tracker
                    blockTracker.Update(player, map);

                    if (difficulty != Difficulty.Casual)
                    {
                        // update time on requirement
                        timeTillNextRequirement = timeTillNextRequirement.Subtract(gameTime.ElapsedGameTime);
                        // Ends the game one second early, which matches the extra second added
                        // when the timer starts.
                        if (timeTillNextRequirement.TotalMilliseconds < 1000)
                            GameOver();

                        // if score has gone past requirement
                        if (score.score > nextRequirement)
                        {
                            // update the requirement information
                            nextRequirement += initialIncrease;
                            // The gap between targets grows each time, and the growth itself
                            // doubles. Example: Easy Height starts 100, then 200, 310, 440,
                            // because increments go 100, 110, 130.
                            initialIncrease += requirementIncrease;
                            // Doubling has no limit, so after many targets these int values can
                            // overflow.
                            requirementIncrease *= 2;

                            // update time on the new requirement
                            timeTillNextRequirement = timeTillNextRequirement.Add(TimeSpan.FromSeconds(requirementTime));
                        }
                    }
                }
                else
                {
                    timeTillGameStarts = timeTillGameStarts.Subtract(gameTime.ElapsedGameTime);
                }

                // check to see if the player is dead
                if (player.Position.Y < -100)
                    GameOver();
            }

            // updated the was active
            wasActive = IsActive;
        }

        /// <summary>
        /// Lets the game screen know that the game is over and displays the statistic
        /// screen for the type of game being played.
        /// </summary>
        public void GameOver()
        {
            // GameOver can be called again, such as when the timer runs out in the frame the
            // player falls, so only the first call adds a ScoreScreen.
            if (gameOver)
                return;
            gameOver = true;

            ScreenManager.AddScreen(new ScoreScreen(score), ControllingPlayer);
        }

        /// <summary>
        /// Extra lazers and warps are given at once; every other bonus starts a 15 second timer.
        /// </summary>
        public void ApplyBonus(BonusType bonus)
        {
            this.bonus = bonus;
            // A new bonus replaces the running one and ends its timer; a timed bonus starts its own.
            bonusTime = TimeSpan.FromSeconds(-1);

            if (bonus == BonusType.ExtraLazers)
                player.AddLazerZaps();
            else if (bonus == BonusType.ExtraWarps)
                player.AddWarps();
            else
                bonusTime = TimeSpan.FromSeconds(15);
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background. Why? Because!
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);


            // set the depth stencil state., blend state, and the rasterizer state
            ScreenManager.GraphicsDevice.BlendState = BlendState.Opaque;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Restores the rasterizer state saved at load, because other drawing can leave a
            // different state on the device.
            ScreenManager.GraphicsDevice.RasterizerState = normalRasterizerState;

            // draw the map and everything in it
            map.Draw(ScreenManager.GraphicsDevice, player.Camera.ViewMatrix, projection, mode);

            // draw the skybox
            skybox.Draw(ScreenManager.GraphicsDevice, player.Camera.ViewMatrix);


            // start the 2D view
            spriteBatch.Begin();

            // formatting for text
            string drawText;
            // Zero counts as expired here, although the update code treats zero as still active.
            if (bonusTime.TotalMilliseconds > 0)
                drawText = "Current Bonus: ";
            else
                drawText = "Previous Bonus: ";

            // display bonus text
            if (bonus != null)
            {
                switch (bonus)
                {
                    case BonusType.IncreaseJump:
                        spriteBatch.DrawString(spriteFont,
                            drawText + "Increase Jump",
                            new Vector2(hudSafeArea.Left, hudSafeArea.Top),
                            Color.Black);
                        break;
                    case BonusType.SlowBlockFallSpeed:
                        spriteBatch.DrawString(spriteFont,
                            drawText + "Slow Block Fall Speed",
                            new Vector2(hudSafeArea.Left, hudSafeArea.Top),
                            Color.Black);
                        break;
                    case BonusType.SlowTime:
                        spriteBatch.DrawString(spriteFont,
                            drawText + "Slow Time",
                            new Vector2(hudSafeArea.Left, hudSafeArea.Top),
                            Color.Black);
                        break;
                    case BonusType.ExtraLazers:
                        spriteBatch.DrawString(spriteFont,
                            drawText + "Extra Lazers",
                            new Vector2(hudSafeArea.Left, hudSafeArea.Top),
                            Color.Black);
                        break;
                    case BonusType.ExtraWarps:
                        spriteBatch.DrawString(spriteFont,
                            drawText + "Extra Warps",
                            new Vector2(hudSafeArea.Left, hudSafeArea.Top),
                            Color.Black);
                        break;
                }
            }

            // bonus time remaining
            if (bonus.HasValue)
                if (bonusTime.TotalMilliseconds > 0)
                    spriteBatch.DrawString(spriteFont,
                       "Bonus Time Remaining: " + bonusTime.Seconds.ToString(),
                       new Vector2(hudSafeArea.Left, hudSafeArea.Top + spriteFont.LineSpacing * 1.5f),
                       Color.Black);

            // draw the highscore tracker
            highscoreTracker.Draw(ScreenManager, spriteBatch, spriteFont, hudSafeArea, score);

            // draw the block tracker
            blockTracker.Draw(spriteBatch, hudSafeArea);

            // if game has not started, print time remaining
            if (timeTillGameStarts.TotalMilliseconds > 0)
            {
                // Substring(0, 8) needs the TimeSpan text to be at least 8 characters; it shows
                // hh:mm:ss and drops fractions.
                string str = "Time Till Game Starts: " + timeTillGameStarts.ToString().Substring(0, 8);
                spriteBatch.DrawString(spriteFont,
                    str,
                    new Vector2(hudSafeArea.Right, hudSafeArea.Top + spriteFont.LineSpacing * 3 + spriteFont.LineSpacing / 2),
                    Color.Black, 0,
                    new Vector2(spriteFont.MeasureString(str).X, spriteFont.LineSpacing / 2),
                    1, SpriteEffects.None, 0);
            }

            else if (difficulty != Difficulty.Casual)
            {
                // calculate the flash amount
                float flashAmount = 0;
                // During the last 10 seconds the text goes from black to red and grows up to 1.5
                // times its size. Example: 4 seconds left gives flashAmount 0.6.
                if (timeTillNextRequirement.TotalSeconds < 10)
                    flashAmount = 1 - (float)timeTillNextRequirement.TotalSeconds / 10;

                // time remaining until requirement is met formatted for string
                string str = "Time Remaining: " + timeTillNextRequirement.ToString().Substring(0, 8);
                spriteBatch.DrawString(spriteFont,
                    str,
                    new Vector2(hudSafeArea.Right, hudSafeArea.Top + spriteFont.LineSpacing * 3 + spriteFont.LineSpacing / 2),
                    Color.Lerp(Color.Black, Color.Red, flashAmount), 0,
                    new Vector2(spriteFont.MeasureString(str).X, spriteFont.LineSpacing / 2),
                    1 + flashAmount / 2, SpriteEffects.None, 0);

                // next requirement formatted for string
                str = "Required Score: " + (nextRequirement - score.score).ToString();
                spriteBatch.DrawString(spriteFont,
                    str,
                    new Vector2(hudSafeArea.Right, hudSafeArea.Top + spriteFont.LineSpacing * 4.5f + spriteFont.LineSpacing / 2),
                    Color.Lerp(Color.Black, Color.Red, flashAmount), 0,
                    new Vector2(spriteFont.MeasureString(str).X, spriteFont.LineSpacing / 2),
                    1 + flashAmount / 2, SpriteEffects.None, 0);
            }

            // draw the player elements - including score, lazers and warps remaining
            player.Draw(spriteBatch, spriteFont);


            // end the 2D view
            spriteBatch.End();


            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // When paused the alpha moves halfway toward fully black, so the game stays
                // faintly visible under the menu.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }

        #endregion
    }
}
