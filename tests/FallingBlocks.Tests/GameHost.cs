using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FallingBlocks.Tests
{
    /// <summary>
    /// Runs the game on one thread of its own, the one that owns its window and graphics
    /// device, and drives it a frame at a time. MonoGame's audio can't be started twice in a
    /// process, so one game serves every test: each starts from the screens the game starts
    /// with, and the first frames after the real start are kept for the start test.
    /// </summary>
    sealed class GameHost
    {
        static GameHost host;

        /// <summary>
        /// The screens on the stack ten frames after the game started.
        /// </summary>
        public static GameScreen[] StartScreens;
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static GameHost()
        {
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs a test's body on the game thread with a newly started game.
        /// </summary>
        public static void Play(Action<GameHost> test)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (host == null)
                            host = new GameHost();
                        else
                            host.Restart();
                        test(host);
                    }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public readonly FallingBlocksGame Game;
        public readonly ScreenManager ScreenManager;

        GameHost()
        {
            Game = new FallingBlocksGame();
            ScreenManager = Game.Components.OfType<ScreenManager>().Single();
            Frames(10);
            StartScreens = Screens;
        }

        /// <summary>
        /// Puts back what the game starts with: its two screens, the settings and an empty
        /// highscore table.
        /// </summary>
        void Restart()
        {
            foreach (GameScreen screen in Screens)
                ScreenManager.RemoveScreen(screen);
            ScreenManager.AddScreen(new TowerBackgroundScreen(), null);
            ScreenManager.AddScreen(new StartScreen(), null);
            ScreenManager.Sensitivity = 5;
            ScreenManager.InvertY = false;
            ScreenManager.HighscoreTable = new HighscoreTable();
            Frames(10);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public GameScreen[] Screens
        {
            get { return ScreenManager.GetScreens(); }
        }

        public GameScreen Top
        {
            get { return Screens.Last(); }
        }

        public T Find<T>() where T : GameScreen
        {
            return Screens.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// Lets every screen finish its transition.
        /// </summary>
        public void Settle()
        {
            Frames(60);
        }

        /// <summary>
        /// Presses a key for player one on the top screen, as ScreenManager hands input to it.
        /// </summary>
        public void Press(Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            Top.HandleInput(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)), input);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)FieldOf(target, name).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            FieldOf(target, name).SetValue(target, value);
        }

        static FieldInfo FieldOf(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
