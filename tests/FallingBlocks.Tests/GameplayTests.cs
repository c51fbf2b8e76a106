/*
 * Drives real GameplayScreen rounds through a Round helper. Round loads the screen as the mode
 * selection does, then feeds it fixed 1/60 s frames and a constructed gamepad for player one. Its
 * private state is read by field name through GameHost.Field. The tests cover spawning, movement,
 * lazer and warp, bonuses, both scoring modes, collision push-out, time targets, the ways a game
 * ends, the score screen, the pause menu and the HUD. Menus opened from a round are driven with
 * host.Press and host.Settle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace FallingBlocks.Tests
{
    /// <summary>
    /// A game loaded as the mode selection loads it, then played a frame at a time with a
    /// constructed gamepad, the way ScreenManager hands input and time to the screen.
    /// </summary>
    sealed class Round
    {
        /// <summary>
        /// Every Step advances exactly this much, so the seconds passed to Run translate into a
        /// frame count.
        /// </summary>
        const double Frame = 1 / 60.0;

        public readonly GameHost Host;
        public readonly GameplayScreen Game;
        /// <summary>
        /// Accumulates across Run and Step calls so TotalGameTime keeps rising over the round, as
        /// it would in a running game.
        /// </summary>
        TimeSpan total;

        public Round(GameHost host, GameMode mode, Difficulty difficulty)
        {
            Host = host;
            LoadingScreen.Load(host.ScreenManager, true, PlayerIndex.One, new GameplayScreen(mode, difficulty, 7));
            // Settle lets the loading screen finish and remove the old screens, so the gameplay
            // screen is on top when the constructor ends.
            host.Settle();
            Game = Assert.IsType<GameplayScreen>(host.Top);
        }

        /// <summary>
        /// Both read the private fields afresh on each call, so they always reflect the objects the
        /// screen currently holds.
        /// </summary>
        public Player Player { get { return GameHost.Field<Player>(Game, "player"); } }
        public Map Map { get { return GameHost.Field<Map>(Game, "map"); } }

        /// <summary>
        /// Only the left stick and left trigger are set; the right stick and right trigger stay at
        /// zero.
        /// </summary>
        public static GamePadState Pad(Vector2 leftStick, float leftTrigger, params Buttons[] buttons)
        {
            return new GamePadState(leftStick, Vector2.Zero, leftTrigger, 0, buttons);
        }

        public static GamePadState Press(params Buttons[] buttons)
        {
            return Pad(Vector2.Zero, 0, buttons);
        }

        /// <summary>
        /// Holds the pad for the given time; what it holds counts as newly pressed in the first
        /// frame only.
        /// </summary>
        public void Run(double seconds, GamePadState pad = default(GamePadState))
        {
            // A fresh InputState per Run leaves the first frame's last state at default, so held
            // buttons count as new presses only then; separate Run calls therefore give separate
            // presses.
            InputState input = new InputState();
            // Loops while t < seconds: Run(1 / 60.0) steps exactly once, and zero or negative time
            // steps nothing.
            for (double t = 0; t < seconds; t += Frame)
            {
                // Copying current into last before setting the new state is what turns a held
                // button into no new press from the second frame on.
                input.LastGamePadStates[0] = input.CurrentGamePadStates[0];
                input.CurrentGamePadStates[0] = pad;
                Step(input);
            }
        }

        public void Step(InputState input)
        {
            total += TimeSpan.FromSeconds(Frame);
            GameTime time = new GameTime(total, TimeSpan.FromSeconds(Frame));
            Game.HandleInput(time, input);
            // Both flags false, so the screen updates as the focused, uncovered screen.
            Game.Update(time, false, false);
        }

        public double CountdownLeft
        {
            // The time left before play begins, read straight from the screen's countdown field.
            get { return GameHost.Field<TimeSpan>(Game, "timeTillGameStarts").TotalSeconds; }
        }

        public void PassCountdown()
        {
            // The extra 0.05 s carries the round a few frames past zero so it is certainly
            // running.
            Run(CountdownLeft + 0.05);
        }

        /// <summary>
        /// Puts a block into the map's buckets, as landed blocks are.
        /// </summary>
        public Block Land(Vector3 position, BonusType? bonus = null)
        {
            // A bonus block is built with the bonus's int value; a plain block uses the other
            // constructor.
            Block block = bonus.HasValue ? new Block(position, 0, Color.Red, (int)bonus.Value)
                                         : new Block(position, 1, 1, 1, 0, Color.Red);
            // Goes straight into a bucket without falling, so the map treats it as landed from the
            // next frame.
            Map.BucketManager.AddToBucket(block);
            return block;
        }
    }

    public class GameplayTests
    {
        /// <summary>
        /// Full right deflection of the left stick.
        /// </summary>
        static readonly Vector2 StickRight = new Vector2(1, 0);

        [Fact]
        public void AfterTheCountdownBlocksSpawnFallAndStack()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                // Stops 0.1 s short of the countdown's end: no block may spawn yet. The next 0.3 s
                // crosses it, and spawning starts.
                round.Run(round.CountdownLeft - 0.1);
                Assert.Empty(round.Map.UpdatingBlocks);

                round.Run(0.3);
                Assert.NotEmpty(round.Map.UpdatingBlocks);
                // Six seconds gives spawned blocks time to land in buckets without ending the
                // game.
                round.Run(6);
                Assert.Contains(round.Map.BucketManager.Buckets, bucket => bucket.Blocks.Count > 0);
                Assert.False(round.Game.IsGameOver);
            });
        }

        [Fact]
        public void PlayerStandsMovesJumpsAndDoubleJumps()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Paint, Difficulty.Casual);
                round.Run(0.5);
                // After half a second the player rests on the floor at a height of about 9.
                Assert.Equal(9, round.Player.Position.Y, 0);

                round.Run(0.25, Round.Pad(StickRight, 0));
                Assert.True(round.Player.Position.X > 5);
                round.Run(1);

                // A runs only in the first frame of each Run, so this is one jump; the next Run
                // presses A afresh for the air jump.
                round.Run(0.2, Round.Press(Buttons.A));
                Assert.True(round.Player.Position.Y > 15);
                // a single jump tops out near 27; the air jump carries on far above that
                round.Run(0.4, Round.Press(Buttons.A));
                Assert.True(round.Player.Position.Y > 35);
            });
        }

        [Fact]
        public void LazerZapsTheBlockInViewAndWarpGoesBack()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                // The block sits straight ahead of the start position, and the trigger removes it
                // even before the countdown has ended.
                Block target = round.Land(new Vector3(0, 16, -40));
                round.Run(0.1, Round.Pad(Vector2.Zero, 1));
                Assert.DoesNotContain(target, round.Map.BucketManager.Buckets[0].Blocks);

                round.PassCountdown();
                round.Run(1.5);                             // warp positions are kept each second
                // Walking right for 0.4 s and then standing 0.5 s moves the player past X 20, well
                // away from a warp position kept earlier.
                round.Run(0.4, Round.Pad(StickRight, 0));
                round.Run(0.5);
                Assert.True(round.Player.Position.X > 20);

                round.Run(0.1, Round.Press(Buttons.B));     // switch the trigger to warping
                round.Run(0.1, Round.Pad(Vector2.Zero, 1));
                // Warping returns the player to a kept position at X 0.
                Assert.Equal(0, round.Player.Position.X, 0);
            });
        }

        [Fact]
        public void BonusBlockGivesItsBonusWhichCountsDownOnceTheGameRuns()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                // Landed right beside the standing player, so the first frame of play touches it.
                Block bonus = round.Land(new Vector3(7, 9, -5), BonusType.IncreaseJump);
                // Untouched bonus blocks show white in Height mode and turn red once touched.
                Assert.Equal(Color.White, bonus.GetColor(GameMode.Height));

                round.Run(0.1);
                Assert.Equal(Color.Red, bonus.GetColor(GameMode.Height));
                Assert.Equal(BonusType.IncreaseJump, GameHost.Field<BonusType?>(round.Game, "bonus"));
                // The jump bonus lasts 15 s. It does not shrink during the countdown, but it does
                // once play runs: after 5 s it is 10 s, give or take 1.
                Assert.Equal(TimeSpan.FromSeconds(15), GameHost.Field<TimeSpan>(round.Game, "bonusTime"));

                round.PassCountdown();
                round.Run(5);
                Assert.InRange(GameHost.Field<TimeSpan>(round.Game, "bonusTime").TotalSeconds, 9, 11);

                // extra lazers come at once
                round.Land(round.Player.Position + new Vector3(-7, 0, -5), BonusType.ExtraLazers);
                // Placed relative to the player's current position so it is touched in the next
                // few frames wherever the player now stands.
                round.Run(0.1);
                Skill zaps = GameHost.Field<Skill>(round.Player, "zaps");
                // The zaps skill holds 6 right after the touch, so this bonus applies at once
                // rather than over time.
                Assert.Equal(6, GameHost.Field<int>(zaps, "amount"));
            });
        }

        [Fact]
        public void HeightModeScoresTheHeightClimbed()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                // The jump is pressed in the first frame and the score follows the highest point
                // reached.
                round.Run(0.3, Round.Press(Buttons.A));
                float top = round.Player.Position.Y;
                // Score is 5 per unit of height above 9: standing at 9 gives 45 - 45 = 0, so a
                // score over 30 means the player rose past 15.
                Assert.Equal((int)(top * 5) - 45, round.Game.Score);
                Assert.True(round.Game.Score > 30);
            });
        }

        [Fact]
        public void PaintModeScoresEachBlockTouchedOnce()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Paint, Difficulty.Casual);
                // Blocks are placed on both sides of the start position, low enough to touch while
                // standing or landing.
                Block right = round.Land(new Vector3(7, 5, -5));
                Block left = round.Land(new Vector3(-7, 5, -5));
                round.Run(0.5, Round.Press(Buttons.A));     // the jump paints nothing
                round.Run(1);

                // Each block scores once however long it is touched, and each turns red.
                Assert.Equal(2, round.Game.Score);
                Assert.Equal(Color.Red, right.GetColor(GameMode.Paint));
                Assert.Equal(Color.Red, left.GetColor(GameMode.Paint));
            });
        }

        [Fact]
        public void PlayerIsPushedOutAlongTheSmallestOverlap()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Paint, Difficulty.Casual);
                round.Run(0.5);
                Vector3 before = round.Player.Position;

                // overlaps the player's box by 2 in X, 8 in Y and 4 in Z: pushed 2 along X
                round.Land(new Vector3(7, 5, 0));
                // One frame is enough for the push-out.
                round.Run(1 / 60.0);
                // X is the smallest of the three overlaps, so only X changes, by exactly 2; Z is
                // left as it was.
                Assert.Equal(before.X - 2, round.Player.Position.X, 2);
                Assert.Equal(before.Z, round.Player.Position.Z, 2);

                // falling onto a block, the player is pushed up to stand on it
                round.Run(0.2, Round.Press(Buttons.A));
                // Placed under the rising player so the player lands on it.
                round.Land(new Vector3(round.Player.Position.X, 5, -5));
                round.Run(1);
                // The player comes to rest 10 above the old floor height, standing on the block's
                // top.
                Assert.Equal(before.Y + 10, round.Player.Position.Y, 1);
            });
        }

        [Fact]
        public void EachTargetPassedMovesTheNextOneFurtherAndAddsTime()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Easy);
                round.PassCountdown();

                // On Easy the targets rise from 200 to 310 to 440, steps of 110 then 130.
                foreach (int target in new[] { 200, 310, 440 })
                {
                    double timeLeft = GameHost.Field<TimeSpan>(round.Game, "timeTillNextRequirement").TotalSeconds;
                    // Setting the score one past the current target makes the next frame count the
                    // target as passed.
                    round.Game.Score = GameHost.Field<int>(round.Game, "nextRequirement") + 1;
                    round.Run(1 / 60.0);
                    Assert.Equal(target, GameHost.Field<int>(round.Game, "nextRequirement"));
                    // Passing adds 30 s; the one frame just run is subtracted, compared to three
                    // decimals.
                    Assert.Equal(timeLeft + 30 - 1 / 60.0, GameHost.Field<TimeSpan>(round.Game, "timeTillNextRequirement").TotalSeconds, 3);
                }
            });
        }

        [Fact]
        public void MissingTheTargetEndsTheGameExceptOnCasual()
        {
            GameHost.Play(host =>
            {
                Round casual = new Round(host, GameMode.Paint, Difficulty.Casual);
                casual.PassCountdown();
                // On Casual, 35 s of play with no score still leaves the game running.
                casual.Run(35);
                Assert.False(casual.Game.IsGameOver);

                Round easy = new Round(host, GameMode.Paint, Difficulty.Easy);
                easy.PassCountdown();
                // On Easy, the first target's time runs out between 29.5 and 30.5 s after the
                // countdown, which ends the game and puts ScoreScreen on top.
                easy.Run(29.5);
                Assert.False(easy.Game.IsGameOver);
                easy.Run(1);
                Assert.True(easy.Game.IsGameOver);
                Assert.IsType<ScoreScreen>(host.Top);
            });
        }

        [Fact]
        public void FallingBlockOnThePlayerPlaysCrushedAndEndsTheGame()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                round.PassCountdown();
                round.Run(0.4, Round.Pad(StickRight, 0));   // out of the sheltered spawn area
                round.Run(0.3);

                Vector3 at = round.Player.Position;
                // Added straight to the falling list, directly above the player's current spot, so
                // it falls onto the player within half a second.
                round.Map.UpdatingBlocks.Add(new Block(at + new Vector3(0, 30, -5), 1, 1, 1, 75f, Color.Red));
                round.Run(0.5);

                Assert.True(round.Game.IsGameOver);
                // Being crushed starts the map's crushed cue as well as ending the game.
                Assert.True(GameHost.Field<Cue>(round.Map, "crushedCue").IsPlaying);
                Assert.IsType<ScoreScreen>(host.Top);
            });
        }

        [Fact]
        public void FallingOffTheFloorEndsTheGame()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Casual);
                // Two seconds of running right stays on the floor; two more seconds with no input
                // lets the player fall off its edge, ending the game.
                round.Run(2, Round.Pad(StickRight, 0));
                Assert.False(round.Game.IsGameOver);
                round.Run(2);
                Assert.True(round.Game.IsGameOver);
                Assert.IsType<ScoreScreen>(host.Top);
            });
        }

        [Fact]
        public void ScoreScreenSavesTheScoreShowsTheTableAndReturnsToTheMenu()
        {
            GameHost.Play(host =>
            {
                // Six scores are seeded into the Paint / Easy table before the round starts.
                HighscoreTable table = host.ScreenManager.HighscoreTable;
                table.SetGameModeAndDifficulty(GameMode.Paint, Difficulty.Easy);
                foreach (int score in new[] { 10, 20, 30, 40, 50, 60 })
                    table.SetScore(new Highscore("P" + score) { score = score });

                Round round = new Round(host, GameMode.Paint, Difficulty.Easy);
                round.Game.Score = 35;
                // Ending the game directly with 35 pushes ScoreScreen, which saves the score into
                // the table.
                round.Game.GameOver();
                ScoreScreen scores = Assert.IsType<ScoreScreen>(host.Top);
                host.Settle();

                List<Highscore> shown = GameHost.Field<List<Highscore>>(scores, "highscores");
                // The table is sorted high to low and 35 goes in fourth; its entry is named Guest.
                Assert.Equal(new[] { 60, 50, 40, 35, 30, 20, 10 }, shown.Select(h => h.score));
                Assert.Equal("Guest", shown[3].playerName);
                table.SetGameModeAndDifficulty(GameMode.Height, Difficulty.Easy);
                // Tables are kept per mode and difficulty, so the Height / Easy table is
                // untouched.
                Assert.Empty(table.GetHighscores());

                host.Press(Keys.Down);
                host.Press(Keys.Down);
                host.Press(Keys.Down);
                // Three Downs leave the position at 2, and Up moves it back to 1.
                Assert.Equal(2, GameHost.Field<int>(scores, "highscorePosition"));
                host.Press(Keys.Up);
                Assert.Equal(1, GameHost.Field<int>(scores, "highscorePosition"));

                host.Press(Keys.Enter);
                host.Settle();
                // Leaving the score screen rebuilds the menu stack with the tower background at
                // the bottom.
                Assert.IsType<TowerBackgroundScreen>(host.Screens[0]);
                Assert.IsType<MainMenuScreen>(host.Top);

                // the next game names the saved scores as the ones to beat
                Round next = new Round(host, GameMode.Paint, Difficulty.Easy);
                HighscoreTracker tracker = GameHost.Field<HighscoreTracker>(next.Game, "highscoreTracker");
                // A new game on the same table starts at zero, so the next score to beat is the
                // lowest saved one, 10.
                Assert.Equal("P10", GameHost.Field<Highscore>(tracker, "nextHighscore").playerName);
            });
        }

        [Fact]
        public void PauseMenuResumesAndItsOptionsChangeTheSettings()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Medium);
                // A newly pressed Start pauses the game.
                round.Run(1 / 60.0, Round.Press(Buttons.Start));
                Assert.IsType<PauseMenuScreen>(host.Top);
                host.Settle();

                // The second entry of the pause menu opens the options.
                host.Press(Keys.Down);
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<OptionsMenuScreen>(host.Top);
                host.Press(Keys.Left);
                // Left on the first option lowers Sensitivity to 4. From 1, Left wraps round to 20
                // and Right wraps back to 1.
                Assert.Equal(4, ScreenManager.Sensitivity);
                // Sensitivity and InvertY are static, so values set here carry over to anything
                // that runs later in the same process.
                ScreenManager.Sensitivity = 1;
                host.Press(Keys.Left);
                Assert.Equal(20, ScreenManager.Sensitivity);
                host.Press(Keys.Right);
                Assert.Equal(1, ScreenManager.Sensitivity);
                // The next entry toggles InvertY on Enter.
                host.Press(Keys.Down);
                host.Press(Keys.Enter);
                Assert.True(ScreenManager.InvertY);

                host.Press(Keys.Escape);
                host.Settle();
                // After Escape leaves the options, Up returns the pause menu's selection to Resume
                // Game.
                host.Press(Keys.Up);
                host.Press(Keys.Enter);                     // Resume Game
                host.Settle();
                Assert.Same(round.Game, host.Top);
                // Resuming leaves the very same gameplay screen on top, and it is active again.
                Assert.True(round.Game.IsActive);
            });
        }

        [Fact]
        public void PauseMenuHelpPagesCloseBackToThePauseMenu()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Paint, Difficulty.Easy);
                round.Run(1 / 60.0, Round.Press(Buttons.Start));
                PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(host.Top);
                host.Settle();

                // The third entry of the pause menu is Help.
                host.Press(Keys.Down);
                host.Press(Keys.Down);
                host.Press(Keys.Enter);                     // Help
                // Each Enter turns one of the four pages; the last closes help and returns to the
                // pause menu, not to the game.
                for (int page = 0; page < 4; page++)
                {
                    host.Settle();
                    Assert.IsType<HelpScreen>(host.Top);
                    host.Press(Keys.Enter);
                }
                host.Settle();
                Assert.Same(pause, host.Top);

                // Two Ups walk back from Help to Resume Game.
                host.Press(Keys.Up);
                host.Press(Keys.Up);
                host.Press(Keys.Enter);                     // Resume Game
                host.Settle();
                Assert.Same(round.Game, host.Top);
            });
        }

        [Fact]
        public void RestartSavesTheScoreAndStartsTheSameGame()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Paint, Difficulty.Hard);
                round.Game.Score = 12;
                // Back opens the same pause menu as Start.
                round.Run(1 / 60.0, Round.Press(Buttons.Back));
                host.Settle();

                // The fourth entry is the restart, which asks for confirmation first.
                host.Press(Keys.Down);
                host.Press(Keys.Down);
                host.Press(Keys.Down);
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<ConfirmationScreen>(host.Top);
                // Up selects the confirming answer.
                host.Press(Keys.Up);
                host.Press(Keys.Enter);
                host.Settle();

                // After the restart, a new gameplay screen with the same mode and difficulty is
                // the only screen left.
                GameplayScreen restarted = Assert.IsType<GameplayScreen>(Assert.Single(host.Screens));
                Assert.NotSame(round.Game, restarted);
                Assert.Equal(GameMode.Paint, restarted.Mode);
                Assert.Equal(Difficulty.Hard, restarted.Difficulty);
                // The restarted game's score of 12 was saved to the table.
                Assert.Equal(12, Assert.Single(host.ScreenManager.HighscoreTable.GetHighscores()).score);
            });
        }

        [Fact]
        public void UnpluggingTheGamepadPausesAndBackToMainMenuLeavesWithoutSaving()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Easy);
                round.Game.Score = 12;
                InputState unplugged = new InputState();
                // Marking the pad as previously connected while its current state is the default,
                // disconnected one counts as unplugging, and that pauses the game.
                unplugged.GamePadWasConnected[0] = true;
                round.Step(unplugged);
                Assert.IsType<PauseMenuScreen>(host.Top);
                host.Settle();

                host.Press(Keys.Up);                        // Back to Main Menu
                host.Press(Keys.Enter);
                host.Settle();
                Assert.IsType<ConfirmationScreen>(host.Top);
                host.Press(Keys.Up);
                host.Press(Keys.Enter);
                host.Settle();

                Assert.IsType<TowerBackgroundScreen>(host.Screens[0]);
                Assert.IsType<MainMenuScreen>(host.Top);
                // Leaving this way saves nothing, so the score of 12 never reaches the table.
                Assert.Empty(host.ScreenManager.HighscoreTable.GetHighscores());
            });
        }

        [Fact]
        public void HudShowsOverTheSkyboxAndTracksTheFallingBlocks()
        {
            GameHost.Play(host =>
            {
                Round round = new Round(host, GameMode.Height, Difficulty.Easy);
                round.PassCountdown();
                round.Run(1);
                BlockTracker tracker = GameHost.Field<BlockTracker>(round.Game, "blockTracker");
                // The tracker holds one mark per falling block.
                Assert.Equal(round.Map.UpdatingBlocks.Count, GameHost.Field<List<Vector2>>(tracker, "marks").Count);
                Assert.NotEmpty(round.Map.UpdatingBlocks);

                // Drawing straight to the back buffer lets the test read back every pixel.
                round.Game.Draw(new GameTime());
                GraphicsDevice device = host.ScreenManager.GraphicsDevice;
                Color[] pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
                device.GetBackBufferData(pixels);

                Color sky = new Color(0x87, 0xce, 0xeb);
                // More than a tenth of the pixels must show this sky color.
                Assert.True(pixels.Count(p => p == sky) > pixels.Length / 10);
                // the HUD's black text at the top right
                int width = device.PresentationParameters.BackBufferWidth;
                // Indices below 40 * width cover the top 40 rows, and i % width > width / 2 keeps
                // the right half; for a width of 800 that is columns 401 to 799 of rows 0 to 39.
                Assert.Contains(Enumerable.Range(0, 40 * width).Where(i => i % width > width / 2), i => pixels[i] == Color.Black);
            });
        }
    }
}
