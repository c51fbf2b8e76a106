/*
 * Checks the rules the screens depend on: MenuScreen selection, InputState's choice of player,
 * GameScreen transition timing, and LoadingScreen's hand-over. Menu and input checks call the
 * objects directly. Transition and loading checks run inside GameHost.Play, whose host supplies a
 * live ScreenManager and lists its screens. Two small subclasses open up protected state and fix
 * transition times. Pressed and the quarter-second GameTime give each check known input and a
 * known time step.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FallingBlocks.Tests
{
    /// <summary>
    /// The rules the screens rest on: menu selection, transitions, whose input counts, and
    /// LoadingScreen.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Four entries with 1 and 3 unselectable, so only indices 0 and 2 can ever be selected and
        /// every move must skip an entry.
        /// </summary>
        class ThreeWayMenu : MenuScreen
        {
            public ThreeWayMenu()
                : base("Test")
            {
                for (int i = 0; i < 4; i++)
                    MenuEntries.Add(new MenuEntry("Entry " + i));
                MenuEntries[1].CanBeSelected = false;
                MenuEntries[3].CanBeSelected = false;
            }

            /// <summary>
            /// Exposes the base class's selectedEntry so the test can read the index that
            /// HandleInput moved.
            /// </summary>
            public int Selected { get { return selectedEntry; } }
        }

        /// <summary>
        /// Equal on and off times, so each direction takes the same number of quarter-second
        /// updates: two for 0.5 s, none for 0.
        /// </summary>
        class Probe : GameScreen
        {
            public Probe(double seconds)
            {
                TransitionOnTime = TimeSpan.FromSeconds(seconds);
                TransitionOffTime = TimeSpan.FromSeconds(seconds);
            }
        }

        /// <summary>
        /// Only the current keyboard state is set and the last state keeps its default, so the key
        /// counts as newly pressed rather than held.
        /// </summary>
        static InputState Pressed(int player, Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[player] = new KeyboardState(key);
            return input;
        }

        /// <summary>
        /// Zero total time with 0.25 s elapsed; only the elapsed part drives transitions.
        /// </summary>
        static readonly GameTime Quarter = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.25));

        [Fact]
        public void MenuSelectionWrapsRoundAndPassesOverUnselectableEntries()
        {
            ThreeWayMenu menu = new ThreeWayMenu();

            // From 0, Down skips unselectable 1 to reach 2; Down again skips 3 and wraps to 0; Up
            // from 0 wraps past 3 back to 2.
            menu.HandleInput(Quarter, Pressed(0, Keys.Down));
            Assert.Equal(2, menu.Selected);
            menu.HandleInput(Quarter, Pressed(0, Keys.Down));
            Assert.Equal(0, menu.Selected);
            menu.HandleInput(Quarter, Pressed(0, Keys.Up));
            Assert.Equal(2, menu.Selected);
        }

        [Fact]
        public void NullControllingPlayerAcceptsAnyPlayerAndSaysWhich()
        {
            // Player index 2 in the state arrays is PlayerIndex.Three.
            InputState input = Pressed(2, Keys.Enter);
            PlayerIndex player;

            Assert.True(input.IsMenuSelect(null, out player));
            Assert.Equal(PlayerIndex.Three, player);
            // Naming a controlling player narrows the check to that player's keys, so player
            // three's Enter is ignored.
            Assert.False(input.IsMenuSelect(PlayerIndex.One, out player));

            // a key held since the last update is no new press
            input.LastKeyboardStates[2] = new KeyboardState(Keys.Enter);
            Assert.False(input.IsMenuSelect(null, out player));
        }

        [Fact]
        public void TransitionsRunOverTheirTimesAndAnExitingScreenIsRemovedWhenOff()
        {
            GameHost.Play(host =>
            {
                Probe probe = new Probe(0.5);
                host.ScreenManager.AddScreen(probe, null);

                // 0.25 s of a 0.5 s transition moves the position from 1 to 0.5; the second
                // quarter reaches 0 and the screen becomes Active at full alpha.
                probe.Update(Quarter, false, false);
                Assert.Equal(ScreenState.TransitionOn, probe.ScreenState);
                Assert.Equal(0.5f, probe.TransitionPosition, 3);
                probe.Update(Quarter, false, false);
                Assert.Equal(ScreenState.Active, probe.ScreenState);
                Assert.Equal(1f, probe.TransitionAlpha);

                // The third argument marks the screen as covered, which starts the off transition;
                // two quarters take it fully to Hidden.
                probe.Update(Quarter, false, true);
                Assert.Equal(ScreenState.TransitionOff, probe.ScreenState);
                probe.Update(Quarter, false, true);
                Assert.Equal(ScreenState.Hidden, probe.ScreenState);

                // Two uncovered updates bring it back to Active, so the exit below starts from a
                // fully shown screen.
                probe.Update(Quarter, false, false);
                probe.Update(Quarter, false, false);
                probe.ExitScreen();
                Assert.True(probe.IsExiting);
                // One quarter leaves the exit transition halfway, so the screen is still listed;
                // the second completes it and the manager drops it.
                probe.Update(Quarter, false, false);
                Assert.Contains(probe, host.Screens);
                probe.Update(Quarter, false, false);
                Assert.DoesNotContain(probe, host.Screens);

                // with no time to transition off, a screen goes at once
                Probe instant = new Probe(0);
                host.ScreenManager.AddScreen(instant, null);
                instant.ExitScreen();
                Assert.DoesNotContain(instant, host.Screens);
            });
        }

        [Fact]
        public void LoadingScreenAddsTheNewScreensOnlyOnceTheOldOnesAreGone()
        {
            GameHost.Play(host =>
            {
                // After two frames the old StartScreen is still in the list and the new menu has
                // not been added, because the old screens are still transitioning off.
                LoadingScreen.Load(host.ScreenManager, false, PlayerIndex.Two, new MainMenuScreen());
                host.Frames(2);
                Assert.IsType<StartScreen>(host.Screens[1]);
                Assert.Null(host.Find<MainMenuScreen>());

                // Once everything settles, only the loaded menu remains, and it keeps the
                // controlling player passed to Load.
                host.Settle();
                GameScreen screen = Assert.Single(host.Screens);
                Assert.IsType<MainMenuScreen>(screen);
                Assert.Equal(PlayerIndex.Two, screen.ControllingPlayer);
            });
        }
    }
}
