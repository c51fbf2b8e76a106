/*
 * Drives the start screen, main menu, help and quit confirmation with host key presses, letting
 * transitions finish with Settle. Private state is checked by field name: the selected entry, the
 * confirmation's title, the help page texture and the game's _shouldExit flag. ToMainMenu is the
 * shared first step from the start screen.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FallingBlocks.Tests
{
    /// <summary>
    /// The start screen, the main menu, help and the quit confirmation, through the real
    /// screens and ScreenManager.
    /// </summary>
    public class MenuTests
    {
        static void ToMainMenu(GameHost host)
        {
            // Select on the start screen.
            host.Press(Keys.Enter);
            host.Settle();
            Assert.IsType<MainMenuScreen>(host.Top);
        }

        [Fact]
        public void StartScreenSelectPutsTheMainMenuOnTop()
        {
            GameHost.Play(host =>
            {
                ToMainMenu(host);
                // Three screens are listed once the main menu is up.
                Assert.Equal(3, host.Screens.Length);
            });
        }

        [Fact]
        public void StartScreenCancelAsksToQuitWithNoSelectedAndYesCloses()
        {
            GameHost.Play(host =>
            {
                host.Press(Keys.Escape);
                host.Settle();
                ConfirmationScreen confirm = Assert.IsType<ConfirmationScreen>(host.Top);
                // The confirmation opens with entry 1, No, selected, so a stray Enter does not
                // quit.
                Assert.Equal(1, GameHost.Field<int>(confirm, "selectedEntry"));
                Assert.Equal("Are you sure you want to quit?", GameHost.Field<string>(confirm, "menuTitle"));

                // Up moves to Yes; Enter then sets the exit flag.
                host.Press(Keys.Up);
                host.Press(Keys.Enter);
                Assert.True(GameHost.Field<bool>(host.Game, "_shouldExit"));
                // The flag is cleared again so the host can carry on running.
                GameHost.SetField(host.Game, "_shouldExit", false);
            });
        }

        [Fact]
        public void MainMenuSelectionWrapsAndExitAsksToQuit()
        {
            GameHost.Play(host =>
            {
                ToMainMenu(host);

                // Up from Play Game wraps round to Exit, down from Exit back to Play Game.
                host.Press(Keys.Up);
                // Up from entry 0 wraps to the last of the five entries, index 4.
                Assert.Equal(4, GameHost.Field<int>(host.Top, "selectedEntry"));
                host.Press(Keys.Down);
                Assert.Equal(0, GameHost.Field<int>(host.Top, "selectedEntry"));

                host.Press(Keys.Up);
                // Entry 4, Exit, opens the quit confirmation.
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<ConfirmationScreen>(host.Top);
            });
        }

        [Fact]
        public void HelpShowsItsFourPagesInTurnAndTheLastClosesHelp()
        {
            GameHost.Play(host =>
            {
                ToMainMenu(host);
                // Entry 1 of the main menu is Help.
                host.Press(Keys.Down);
                host.Press(Keys.Enter);

                string[] pages = { "HeightModeHelp", "PaintModeHelp", "AbilitiesAndPowerUpsHelp", "ControlsHelp" };
                for (int i = 0; i < pages.Length; i++)
                {
                    host.Settle();
                    HelpScreen help = Assert.IsType<HelpScreen>(host.Top);
                    // Each page is identified by its background texture's name, in this fixed
                    // order.
                    Assert.Equal(pages[i], GameHost.Field<Texture2D>(help, "background").Name);
                    // select and page-next both turn the page
                    host.Press(i % 2 == 0 ? Keys.Right : Keys.Enter);
                }
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);
            });
        }

        [Fact]
        public void QuitConfirmationNoAndEscapeLeaveTheMenuAsItWas()
        {
            GameHost.Play(host =>
            {
                ToMainMenu(host);
                // Moves the selection to entry 1 so the test can check it survives the
                // confirmation.
                host.Press(Keys.Down);

                host.Press(Keys.Escape);
                host.Settle();
                Assert.IsType<ConfirmationScreen>(host.Top);
                // Enter on the default No closes the confirmation.
                host.Press(Keys.Enter);      // No is selected
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);

                host.Press(Keys.Escape);
                host.Settle();
                // Escape on the confirmation also closes it.
                host.Press(Keys.Escape);
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);
                // Both ways back keep the selection on entry 1 and leave the exit flag unset.
                Assert.Equal(1, GameHost.Field<int>(host.Top, "selectedEntry"));
                Assert.False(GameHost.Field<bool>(host.Game, "_shouldExit"));
            });
        }
    }
}
