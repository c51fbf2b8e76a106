/*
 * Starts the whole game through GameHost.Play and checks its state once started: a background
 * screen under the start screen, a loaded font and sound bank, the looping ocean cue playing, and
 * exactly one frame-rate counter.
 */
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace FallingBlocks.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsOnTheStartScreenOverTheTowerBackground()
        {
            GameHost.Play(host =>
            {
                GameScreen[] screens = GameHost.StartScreens;
                Assert.Equal(2, screens.Length);
                Assert.IsType<TowerBackgroundScreen>(screens[0]);
                Assert.IsType<StartScreen>(screens[1]);

                Assert.NotNull(host.ScreenManager.Font);
                Assert.NotNull(host.ScreenManager.SoundBank);
                Cue ocean = GameHost.Field<Cue>(host.ScreenManager, "oceanWavesLoop");
                Assert.True(ocean.IsPlaying);
                Assert.Single(host.Game.Components.OfType<FrameRateCounter>());
            });
        }
    }
}
