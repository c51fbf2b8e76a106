/*
 * Follows the menu paths from the start screen into a game and back, using host key presses and
 * Settle to let transitions finish. ToModeSelection is the shared route: select on the start
 * screen, Play Game on the main menu, then a SignInScreen that gives way to ModeSelectionScreen on
 * its own within three frames. Entries reads the private menuEntries list so the tests can check
 * entry text after left and right presses. The tower background screen is also tested directly, by
 * updating it by hand.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FallingBlocks.Tests
{
    /// <summary>
    /// The tower background, the way from the main menu into a game, credits and sign-out.
    /// </summary>
    public class MenuFlowTests
    {
        static void ToModeSelection(GameHost host)
        {
            // Select on the start screen brings up the main menu.
            host.Press(Keys.Enter);
            host.Settle();
            host.Press(Keys.Enter);          // Play Game
            Assert.IsType<SignInScreen>(host.Top);
            // No input is needed: within three frames the sign-in screen replaces itself with mode
            // selection and leaves the list.
            host.Frames(3);
            Assert.IsType<ModeSelectionScreen>(host.Top);
            Assert.Null(host.Find<SignInScreen>());
            host.Settle();
        }

        static List<MenuEntry> Entries(GameScreen menu)
        {
            // Reads the private entry list by name, so tests can read each entry's current text.
            return GameHost.Field<List<MenuEntry>>(menu, "menuEntries");
        }

        [Fact]
        public void TowerBackgroundStacksBlocksUnderACirclingRisingCamera()
        {
            GameHost.Play(host =>
            {
                TowerBackgroundScreen tower = Assert.IsType<TowerBackgroundScreen>(host.Screens[0]);
                Map map = GameHost.Field<Map>(tower, "map");
                RotatingCamera camera = GameHost.Field<RotatingCamera>(tower, "camera");
                Matrix firstView = camera.ViewMatrix;

                GameTime step = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(0.1));
                // Both flags are true, yet the tower still builds and the camera still moves: it
                // runs while covered by other screens. A hundred 0.1 s steps are 10 s of play.
                for (int i = 0; i < 100; i++)
                    tower.Update(step, true, true);

                Assert.True(map.BucketManager.MaxY > 0);
                Assert.NotEmpty(map.BucketManager.Buckets[0].Blocks);
                Assert.NotEqual(firstView, camera.ViewMatrix);
                // Besides turning, the camera moves its position, as the test's name says it
                // rises.
                Assert.True(camera.ViewMatrix.Translation != firstView.Translation);
            });
        }

        [Fact]
        public void PlayGameLeadsThroughSignInAndModeSelectionIntoTheChosenGame()
        {
            GameHost.Play(host =>
            {
                ToModeSelection(host);
                GameScreen modes = host.Top;
                Assert.Equal(PlayerIndex.One, modes.ControllingPlayer);

                // Right on the first entry gives Paint. Down moves to difficulty, where two Lefts
                // give Hard.
                host.Press(Keys.Right);
                host.Press(Keys.Down);
                host.Press(Keys.Left);
                host.Press(Keys.Left);
                Assert.Equal("Game Mode: Paint", Entries(modes)[0].Text);
                Assert.Equal("Difficulty: Hard", Entries(modes)[1].Text);

                host.Press(Keys.Down);
                host.Press(Keys.Enter);      // Start Game
                // One frame after Start Game the loading screen is on top; settling leaves the
                // game as the only screen.
                host.Frames(1);
                Assert.IsType<LoadingScreen>(host.Top);
                host.Settle();

                GameplayScreen game = Assert.IsType<GameplayScreen>(Assert.Single(host.Screens));
                Assert.Equal(GameMode.Paint, game.Mode);
                Assert.Equal(Difficulty.Hard, game.Difficulty);
                // The player who went through sign-in becomes the game's controlling player.
                Assert.Equal(PlayerIndex.One, game.ControllingPlayer);
            });
        }

        [Fact]
        public void ModeSelectionBackAndCancelReturnToTheMainMenu()
        {
            GameHost.Play(host =>
            {
                ToModeSelection(host);
                host.Press(Keys.Up);         // Back
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);

                // Enter reopens mode selection from Play Game, and Escape there cancels back to
                // the main menu.
                host.Press(Keys.Enter);
                host.Frames(3);
                host.Settle();
                host.Press(Keys.Escape);
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);
            });
        }

        [Fact]
        public void CreditsShowAndClose()
        {
            GameHost.Play(host =>
            {
                host.Press(Keys.Enter);
                host.Settle();
                host.Press(Keys.Down);
                host.Press(Keys.Down);
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<CreditsScreen>(host.Top);

                host.Press(Keys.Escape);
                host.Settle();
                Assert.IsType<MainMenuScreen>(host.Top);
            });
        }

        [Fact]
        public void SigningOutDuringPlayReturnsToTheMainMenu()
        {
            GameHost.Play(host =>
            {
                // The finally block signs the gamer out even if an assertion fails, so no sign-in
                // leaks into other tests.
                Gamer.SignedInGamers.SignIn("Tester", PlayerIndex.One);
                try
                {
                    ToModeSelection(host);
                    // Two Downs reach Start Game with the default mode and difficulty.
                    host.Press(Keys.Down);
                    host.Press(Keys.Down);
                    host.Press(Keys.Enter);
                    host.Settle();
                    Assert.IsType<GameplayScreen>(host.Top);
                }
                finally
                {
                    Gamer.SignedInGamers.SignOut(PlayerIndex.One);
                }
                // Signing out during play takes the game down to the tower background and main
                // menu alone.
                host.Settle();

                GameScreen[] screens = host.Screens;
                Assert.Equal(2, screens.Length);
                Assert.IsType<TowerBackgroundScreen>(screens[0]);
                Assert.IsType<MainMenuScreen>(screens[1]);
            });
        }
    }
}
