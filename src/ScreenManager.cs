#region File Description
//-----------------------------------------------------------------------------
// ScreenManager.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Variables
        //Our Spritebatch
        SpriteBatch spriteBatch;

        //The font to the show the cute font for PC, to make the title font look better on the XBOX360
        SpriteFont font;

        //The blank texture, for the headerandfooter
        Texture2D blankTexture;

        //The menubackground and headerandfooter
        Texture2D titleBar;
        Texture2D menuBar;

        //The audioengine, wavebank and soundbank
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        //If the ocean wave sounds is still playing so we can stop it if the game is closed
        Cue oceanWavesLoop;

        //Our random object
        Random random;

        //Variables to be saved to isolatedStorage
        static bool firstTimeRunning;
        static bool invertY;
        static int sensitivity;
        HighscoreTable highscoreTable;

        //Othe variables we need
        bool isInitialized;
        bool traceEnabled;

        //The list of screens
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        //The inputstate geness
        InputState input = new InputState();

        //The controlling player
        PlayerIndex controllingPlayer;
        #endregion

        #region Properties

        /// <summary>
        /// A default SpriteBatch shared by all the screens. This saves
        /// each screen having to bother creating their own local instance.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }

        /// <summary>
        /// A default texture shared by all the screens.
        /// </summary>
        public Texture2D TitleBar
        {
            get { return titleBar; }
        }
        public Texture2D MenuBar
        {
            get { return menuBar; }
        }

        /// <summary>
        /// The soundbank, that holds all our sounds and cues
        /// </summary>
        public SoundBank SoundBank
        {
            get { return soundBank; }
        }

        /// <summary>
        /// The random object
        /// </summary>
        public Random Random
        {
            get { return random; }
        }

        /// <summary>
        /// If this is the first time running the application
        /// </summary>
        public static bool FirstTimeRunning
        {
            get { return firstTimeRunning; }
            set { firstTimeRunning = value; }
        }

        /// <summary>
        /// The sensitivity
        /// </summary>
        public static int Sensitivity
        {
            get { return sensitivity; }
            set { sensitivity = value; }
        }

        /// <summary>
        /// If the Y axis is inverted
        /// </summary>
        public static bool InvertY
        {
            get { return invertY; }
            set { invertY = value; }
        }

        /// <summary>
        /// The highscoreTable
        /// </summary>
        public HighscoreTable HighscoreTable
        {
            get { return highscoreTable; }
            set { highscoreTable = value; }
        }

        /// <summary>
        /// A property used for debuggong the screenmanager
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        #endregion

        #region Initialization


        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            // base.Initialize runs LoadContent before the lines below, so any screen loaded from
            // there sees Random as null and isInitialized as false.
            base.Initialize();

            //Create our random object
            random = new Random();

            //Set the default values for the stored variables
            firstTimeRunning = true;
            sensitivity = 5;
            highscoreTable = new HighscoreTable();
            // From here on AddScreen loads a screen's content at once; screens added earlier are
            // loaded by the loop in LoadContent instead.
            isInitialized = true;
        }

        #endregion

        #region Content

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {

            //Create our content manager to load management
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("menufont");
            blankTexture = content.Load<Texture2D>("blank");
            titleBar = content.Load<Texture2D>("titleBar");
            menuBar = content.Load<Texture2D>("menuBar");

            //Create the soundobjects
            audioEngine = new AudioEngine(@"Content\FallingBlocksSound.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Sound Bank.xsb");

            // The ambient loop starts as soon as content loads and runs under every screen until
            // UnloadContent stops it.
            oceanWavesLoop = soundBank.GetCue("OceanWavesLoop");
            oceanWavesLoop.Play();
            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
            // Screens unload first, then the looping cue is stopped so it does not keep playing
            // after the game closes, and the sound objects LoadContent made are released.
            oceanWavesLoop.Stop(AudioStopOptions.Immediate);
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
        }
        #endregion
        #region Update and Draw

        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //Update our input object, and make it read keyboard and gamepad input
            input.Update();

            //Clear the list of screenObjects, and populate it again with the screens
            screensToUpdate.Clear();

            //Go through them and foreach screen, add them to the list of screens to update
            foreach (GameScreen screen in screens)
            {
                // A copy is walked so that screens added or removed during another screen's
                // HandleInput or Update do not disturb the loop; added screens wait until the next
                // frame.
                screensToUpdate.Add(screen);
            }

            //Check if the gamestate is active
            bool otherScreenHasFocus = !Game.IsActive;

            //Set if the screen is covered by another or not
            bool coveredByOtherScreen = false;

            //While there still screens to be updated
            while (screensToUpdate.Count > 0)
            {

                //Store the first screen in a local screenobject
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                //And remove it from the list of screens to update
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                //Set the otherscreenhasFocus and coveredbyothrerscreen variables locally, to be the same in all iterarions
                bool otherScreenHadFocus = otherScreenHasFocus; bool wasCoveredByOtherScreen = coveredByOtherScreen;
                
                //If this screen is transitioning on or is active
                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    //And another screen doesn't have focus
                    if (!otherScreenHasFocus)
                    {
                        //Make this screen handle it's input (the screens that don't have focus wont get any inputs handled, so no reason to try to handle them all
                        //then see that they don't have focus)
                        screen.HandleInput(gameTime, input);

                        //And set that some screen has focus, so other screens won't try to handle any input
                        otherScreenHasFocus = true;
                    }

                    //After this screen has handled input, check if screen shouldn't hide covered screens
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }

                //Update our screen
                screen.Update(gameTime, otherScreenHadFocus, wasCoveredByOtherScreen);
            }

            //If we have the tracer enabled, trace the screens
            if (traceEnabled)
                TraceScreens();

            //Update the audioengine, so our cues are in line with the beat
            audioEngine.Update();
        }

        /// <summary>
        /// Each call adds another handler to a static event, which also keeps this manager
        /// referenced; pair it with StopHandlingSignOut.
        /// </summary>
        public void HandleSignOut(PlayerIndex index)
        {
            //Save the playerindex
            controllingPlayer = index;

            //Add the eventhandler to the signedInGamers sign out event
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(GamerSignOut);
        }
        public void StopHandlingSignOut()
        {
            //Remove the eventhandler
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(GamerSignOut);
        }

        private void GamerSignOut(object sender, SignedOutEventArgs e)
        {
            //If the gamer, that it all about, is the one signing out
            if (e.Gamer.PlayerIndex == controllingPlayer)
            {
                //Show the main menu
                LoadingScreen.Load(this, false, null, new TowerBackgroundScreen(), new MainMenuScreen());
            }
        }

        /// <summary>
        /// Trace the different screens currently in the screenlist, and ti debugoutput
        /// </summary>
        private void TraceScreens()
        {
            //Create a new list of strings for screennames
            List<string> screenNames = new List<string>();

            //Foreach screen
            foreach (GameScreen screen in screens)
                //Add the screenname to the list of screennamess
                screenNames.Add(screen.GetType().Name);

            //And write the screens to debug as a string object, where the screenNames are joined with a ,-seprator
            Debug.WriteLine(string.Join(", ", screenNames.ToArray()));
        }


        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Drawn in list order, bottom first, so later screens appear on top.
            foreach (GameScreen screen in screens)
            {
                //Don't draw a guiscreen, if it's invisible
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            // Every screen is reset here, so one that exited earlier can be added again.
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // Also dropped from the pending update copy, so a screen removed mid-frame is not
            // updated after removal.
            screensToUpdate.Remove(screen);
        }


        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }


        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            // Covers the whole viewport; alpha 0 draws nothing and 1 is solid black.
            Viewport viewport = GraphicsDevice.Viewport;

            // Uses its own Begin/End on the shared batch, so it must not be called while another
            // Begin on that batch is open.
            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alpha);
            spriteBatch.End();
        }

        #endregion
    }
}
