/*
 * Checks the game rules on the model types without running the game: each fact builds a block,
 * screen, bucket manager, highscore table or skill, drives it with a few calls and asserts the
 * result. State without a public getter, such as a screen's bonus or a skill's stock, is read by
 * field name through GameHost.Field.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace FallingBlocks.Tests
{
    /// <summary>
    /// The rules the rounds of play rest on: blocks landing and being touched, the height bands,
    /// the highscore lists and the skills.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void FallingBlockLandsOnTopOfWhatItHitsAndMissesWhatItDoesNot()
        {
            // Each size unit spans 10 world units around the centre, so this block is 20 tall,
            // from Y 13 to 33, and overlaps the box's top at 15.
            Block block = new Block(new Vector3(0, 23, 0), 1, 2, 1, 75f, Color.Red);
            BoundingBox below = new BoundingBox(new Vector3(-5, 0, 0), new Vector3(5, 15, 10));

            Assert.True(block.CheckCollision(below));
            // The hit sets the block's bottom on that top at 15, so its centre is 15 + 10 = 25.
            Assert.Equal(25, block.Position.Y);
            Assert.Equal(15, block.Bounds.Min.Y);

            // sideways apart, or only touching at a face, is no hit
            Assert.False(block.CheckCollision(new BoundingBox(new Vector3(5, 0, 0), new Vector3(15, 30, 10))));

            // Landing does not halt the fall: at speed 75, a tenth of a second drops the block
            // 7.5.
            block.Update(0.1f);
            Assert.Equal(17.5f, block.Position.Y);
            Assert.Equal(7.5f, block.Bounds.Min.Y);
        }

        [Fact]
        public void TouchingScoresInPaintOnceAndShowsTheColour()
        {
            GameplayScreen paint = new GameplayScreen(GameMode.Paint, Difficulty.Casual, 1);
            Block block = new Block(Vector3.Zero, 1, 1, 1, 0, Color.Red);
            // Paint hides a block's colour until it is touched, while Height shows it.
            Assert.Equal(Color.White, block.GetColor(GameMode.Paint));
            Assert.Equal(Color.Red, block.GetColor(GameMode.Height));

            block.Touch(paint);
            block.Touch(paint);
            Assert.Equal(1, paint.Score);
            Assert.Equal(Color.Red, block.GetColor(GameMode.Paint));

            GameplayScreen height = new GameplayScreen(GameMode.Height, Difficulty.Casual, 1);
            // This constructor takes a bonus type as an int; such a block scores nothing and hands
            // its bonus to the screen.
            Block bonus = new Block(Vector3.Zero, 0, Color.Red, (int)BonusType.SlowTime);
            Assert.Equal(Color.White, bonus.GetColor(GameMode.Height));
            bonus.Touch(height);
            Assert.Equal(0, height.Score);
            Assert.Equal(Color.Red, bonus.GetColor(GameMode.Height));
            Assert.Equal(BonusType.SlowTime, GameHost.Field<BonusType?>(height, "bonus"));
        }

        [Fact]
        public void BucketsAreBandsOfAHundredAndABlockAcrossTwoIsInBoth()
        {
            BucketManager buckets = new BucketManager();
            Block across = new Block(new Vector3(0, 205, 0), 1, 5, 1, 0, Color.Red);   // 180 to 230
            Block low = new Block(new Vector3(0, 0, 0), 1, 1, 1, 0, Color.Red);        // -5 to 5

            buckets.AddToBucket(across);
            buckets.AddToBucket(low);

            // Band n covers Y from 100n to 100n + 100, so 180 to 230 lands in bands 1 and 2, and
            // -5 to 5 only in band 0.
            Assert.Equal(3, buckets.Buckets.Count);
            Assert.Contains(across, buckets.GetBucket(1).Blocks);
            Assert.Contains(across, buckets.GetBucket(2).Blocks);
            Assert.Contains(low, buckets.GetBucket(0).Blocks);
            Assert.Equal(230, buckets.MaxY);
            Assert.Null(buckets.GetBucket(3));
            Assert.Null(buckets.GetBucket(-1));

            buckets.RemoveFromBucket(across);
            Assert.Empty(buckets.GetBucket(1).Blocks);
            Assert.Empty(buckets.GetBucket(2).Blocks);
            // Removing a block that is no longer held throws exactly Exception, the type
            // Assert.Throws checks for.
            Assert.Throws<Exception>(() => buckets.RemoveFromBucket(across));
        }

        [Fact]
        public void HighscoresAreKeptHighestFirstAndTheNextScoreIsTheLowestAbove()
        {
            HighscoreTable table = new HighscoreTable();
            table.SetGameModeAndDifficulty(GameMode.Paint, Difficulty.Hard);
            foreach (int score in new[] { 20, 50, 10, 40 })
                table.SetScore(new Highscore("P" + score) { score = score });

            Assert.Equal(new[] { 50, 40, 20, 10 }, table.GetHighscores().ConvertAll(h => h.score));
            // The next score is the lowest entry strictly above the given one: 15 gives 20, 20
            // gives 40, and 50, the top, gives an entry whose score is -1.
            Assert.Equal("P20", table.GetNextScore(15).playerName);
            Assert.Equal(40, table.GetNextScore(20).score);
            Assert.Equal(-1, table.GetNextScore(50).score);

            // every mode and difficulty has a list of its own
            table.SetGameModeAndDifficulty(GameMode.Height, Difficulty.Hard);
            Assert.Empty(table.GetHighscores());
            table.SetGameModeAndDifficulty(GameMode.Paint, Difficulty.Insane);
            Assert.Empty(table.GetHighscores());
        }

        [Fact]
        public void SkillsWaitOutTheirCooldownAndSpendTheirStock()
        {
            // Traced through the asserts, this skill starts with one in stock and needs more than
            // 2.5 seconds between uses.
            Skill zaps = new Skill(Vector2.Zero, null, "Zaps", 3, 1, false, true);
            Assert.False(zaps.UseSkill());          // the first use waits one update
            zaps.Update(0.01f);
            Assert.True(zaps.UseSkill());
            zaps.Update(2.5f);
            Assert.False(zaps.UseSkill());          // cooling down
            zaps.Update(3.5f);
            Assert.False(zaps.UseSkill());          // none left
            Assert.True(GameHost.Field<bool>(zaps, "noneLeft"));

            // Once restocked, the skill fires again, and one use leaves 3 - 1 = 2.
            zaps.AddAmount(3);
            zaps.Update(3.5f);
            Assert.True(zaps.UseSkill());
            Assert.Equal(2, GameHost.Field<int>(zaps, "amount"));

            // With no stock at all, this skill still fires after 1.5 seconds.
            Skill doubleJump = new Skill(Vector2.Zero, null, "DoubleJump", 1, 0, true, false);
            doubleJump.Update(1.5f);
            Assert.True(doubleJump.UseSkill());     // infinite: no stock needed
        }
    }
}
