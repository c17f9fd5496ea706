using System.Reflection;
using Xunit;

namespace Dodge.Tests
{
	// The parts that Level and ResultsScreen join: the Viking helmets and the scoreboard tabs.
	public class JoinTests
	{
		[Fact]
		public void AHelmetThatReachesThePlayerIsAHit()
		{
			Game game = new Game();
			sybeDor.Level level = new sybeDor.Level(game.Engine, game.Graphics);
			sybeDor.Rectangle stage = new sybeDor.Rectangle(0.0f, 0.0f, Constants.WIDTH, Constants.HEIGHT);
			level.UpdatePlayerLocation(stage);

			// After 31 seconds the first wave is one helmet, beside the one tomato an update adds.
			level.Update(31.0);
			Assert.True(level.CheckForCollision(stage));
			Assert.True(level.CheckForCollision(stage));
			Assert.False(level.CheckForCollision(stage));
		}

		[Fact]
		public void TheResultsScreenShowsTheTabsAndATapSelectsOne()
		{
			Game game = new Game();
			ResultsScreen results = new ResultsScreen(game.Engine, game.Graphics, 100);
			game.Engine.ChangeScreen(results);
			Assert.Matches("scoreboardBackground.png .*tab.png \\| All Time \\| tab.png \\| Daily \\| tab.png \\| Friends \\|", game.Frame(0.1f));

			TabSet tabs = (TabSet)typeof(ResultsScreen).GetField("m_pTabSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(results);
			Assert.Equal("All Time", tabs.GetSelectedTab());
			game.Frame(0.1f, Game.Touch("down", 350, 90));
			Assert.Equal("Daily", tabs.GetSelectedTab());
		}
	}
}
