/*
 * Checks the rules under the game one at a time: collision shapes, the size and order of the
 * highscore table, the timing of tomatoes, helmets and coins, how the player follows a finger, how
 * far the scoreboard scrolls, and when music and cutscene prompts change. Most tests make a Game
 * first so that static assets, sounds and highscores start fresh, and the sound tests wait in real
 * time with Thread.Sleep.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Sce.PlayStation.Core.Input;
using sybeDor;
using Xunit;

namespace Dodge.Tests
{
	// The rules that the jobs rest on, a test for each part.
	public class RuleTests
	{
		private static readonly sybeDor.Rectangle stage = new sybeDor.Rectangle(0.0f, 0.0f, Constants.WIDTH, Constants.HEIGHT);

		// Removes, one hit at a time, every projectile that lies on the stage.
		private static int Hits(ProjectileContainer container)
		{
			int iHits = 0;
			while (container.CheckForCollisions(stage))
				iHits++;
			return iHits;
		}

		[Fact]
		public void CollisionsNeedAnOverlapAndCircleAgainstRectangleTakesTheNearestPoint()
		{
			sybeDor.Rectangle box = new sybeDor.Rectangle(0.0f, 0.0f, 10.0, 10.0);
			// Boxes that only share the edge x = 10 do not collide; a 1x1 overlap does.
			Assert.False(CollisionChecker.CheckForCollision(box, new sybeDor.Rectangle(10.0f, 0.0f, 10.0, 10.0)));
			Assert.True(CollisionChecker.CheckForCollision(box, new sybeDor.Rectangle(9.0f, 9.0f, 10.0, 10.0)));

			// The nearest corner (10,10) lies 5 from (13,14): touching is no hit, either way round.
			Assert.False(CollisionChecker.CheckForCollision(box, new Circle(13.0f, 14.0f, 5.0f)));
			Assert.True(CollisionChecker.CheckForCollision(new Circle(13.0f, 14.0f, 5.1f), box));
			Assert.True(CollisionChecker.CheckForCollision(new Circle(5.0f, 5.0f, 1.0f), box));
			Assert.ThrowsAny<Exception>(() => CollisionChecker.CheckForCollision(new Circle(0.0f, 0.0f, 1.0f), new Circle(0.0f, 0.0f, 1.0f)));

			Assert.True(CollisionChecker.PointInRectangle(box, 0.0f, 10.0f));
			Assert.False(CollisionChecker.PointInRectangle(box, 10.1f, 5.0f));
		}

		[Fact]
		public void TheHighscoresStayAtAHundredAndALowerScoreIsLeftOut()
		{
			new Game();
			// Fills the table with the hundred scores 10, 20 up to 1000; 5 is below the lowest and
			// is left out, and slot 100 keeps -1.
			for (int i = 1; i <= 100; i++)
				HighscoreIO.AddHighScores(i * 10);
			HighscoreIO.AddHighScores(5);
			Assert.Equal(10, HighscoreIO.m_pHighscores[99]);
			Assert.Equal(-1, HighscoreIO.m_pHighscores[100]);

			// 555 pushes out 10, so 20 becomes last; 560 sits at index (1000 - 560) / 10 = 44,
			// followed by 555 and 550, and the file holds 100 scores with a date line each, 200
			// lines.
			HighscoreIO.AddHighScores(555);
			HighscoreIO.Save();
			Assert.Equal(200, File.ReadAllLines(Game.HIGHSCORES).Length);
			Assert.Equal(new[] { 1000, 990 }, HighscoreIO.m_pHighscores.Take(2));
			Assert.Equal(new[] { 560, 555, 550 }, HighscoreIO.m_pHighscores.Skip(44).Take(3));
			Assert.Equal(20, HighscoreIO.m_pHighscores[99]);
			Assert.Equal(-1, HighscoreIO.m_pHighscores[100]);
		}

		[Fact]
		public void NoTomatoComesAtExactlyTenSecondsAndAHitBringsTheNextSooner()
		{
			Game game = new Game();
			TomatoContainer tomatoes = new TomatoContainer(game.Engine, game.Graphics);
			// The container may start with time already counted, so reading stateTime lets the
			// update bring it to exactly 10.0 s.
			double start = (double)typeof(ProjectileContainer).GetField("stateTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tomatoes);
			tomatoes.Update(10.0 - start, stage);
			Assert.False(tomatoes.IsOkToAdd());
			tomatoes.Update(0.01, stage);
			Assert.True(tomatoes.IsOkToAdd());

			// A throw takes ten seconds off; a hit gives five back, so 13 seconds more are enough.
			tomatoes.AddProjectile(new Tomato(game.Engine, game.Graphics));
			Assert.True(tomatoes.CheckForCollisions(stage));
			tomatoes.Update(12.99, stage);
			Assert.True(tomatoes.IsOkToAdd());

			// A player in the top-left corner is thrown at from the right and from below too,
			// by tomatoes that fly left and up.
			Tomato tomato = new Tomato(game.Engine, game.Graphics);
			tomato.UpdatePlayerLocation(new sybeDor.Rectangle(0.0f, 0.0f, 1.0, 1.0));
			bool bLeftAndUp = false;
			// Each ResetThrow may start the tomato somewhere else; up to 30 throws are tried for
			// one that flies left and up.
			for (int i = 0; i < 30 && !bLeftAndUp; i++)
			{
				tomato.ResetThrow();
				tomato.Update(0.0);
				Point before = new Point(tomato.GetBounds().Center.X, tomato.GetBounds().Center.Y);
				tomato.Update(0.01);
				bLeftAndUp = tomato.GetBounds().Center.X < before.X && tomato.GetBounds().Center.Y < before.Y;
			}
			Assert.True(bLeftAndUp);
		}

		[Fact]
		public void HelmetsComeInWavesOfOneTwoThreeThenThree()
		{
			Game game = new Game();
			HelmetContainer helmets = new HelmetContainer(game.Engine, game.Graphics);
			helmets.Update(29.9, stage);
			Assert.Equal(0, Hits(helmets));
			List<int> waves = new List<int>();
			for (int i = 0; i < 4; i++)
			{
				// Each 30 s step brings one wave, and Hits removes it, so every count is that
				// wave's alone.
				helmets.Update(30.0, stage);
				waves.Add(Hits(helmets));
			}
			Assert.Equal(new[] { 1, 2, 3, 3 }, waves);
		}

		[Fact]
		public void ACoinComesEveryThreeSecondsAndIsGoneAfterFive()
		{
			Game game = new Game();
			Coins coins = new Coins(game.Engine, game.Graphics);
			List<int> counts = new List<int>();
			// The steps put the clock at 2.9, 3.1, 5.1, 6.1, 8.0, 8.2 and 8.3 s, so a new coin
			// appears after 3 s and after 6 s.
			foreach (double step in new[] { 2.9, 0.2, 2.0, 1.0, 1.9, 0.2, 0.1 })
			{
				coins.Update(step, stage);
				counts.Add(coins.GetProjectileNumber());
			}
			// The first coin, made at 3.1 s, is there 4.9 s later, dead at 5.1 s and dropped at
			// the next update.
			Assert.Equal(new[] { 0, 1, 1, 2, 2, 2, 1 }, counts);
		}

		[Fact]
		public void APlayerFollowsOnlyAFingerThatCameDownNearItAndStaysOnTheStage()
		{
			Game game = new Game();
			Player player = new Player(game.Engine, game.Graphics);
			// Hands the player a touch at a point of the stage; returns where its centre is then.
			Func<TouchStatus, float, float, float> touch = (status, x, y) =>
			{
				// Converts a stage point to touch coordinates as Game.Touch does, so (640, 360)
				// becomes (0, 0).
				player.HandleTouch(new TouchData { Status = status, X = x / Constants.WIDTH - 0.5f, Y = y / Constants.HEIGHT - 0.5f });
				player.Update(0.0);
				return player.bounds.GetCentrePoint().X;
			};

			// This finger comes down at (100, 100), away from the player, whose centre stays at x
			// 640 through the move.
			touch(TouchStatus.Down, 100, 100);
			Assert.Equal(640.0f, touch(TouchStatus.Move, 300, 200), 3);
			// A finger down at (700, 400) is near enough, and the player's centre follows it to
			// (300, 200).
			touch(TouchStatus.Down, 700, 400);
			Assert.Equal(300.0f, touch(TouchStatus.Move, 300, 200), 3);
			Assert.Equal(200.0f, player.bounds.GetCentrePoint().Y, 3);
			// A move past the right edge leaves the centre at 1280; after the finger lifts, moves
			// are ignored.
			Assert.Equal(1280.0f, touch(TouchStatus.Move, 1500, 200), 3);
			touch(TouchStatus.Up, 1500, 200);
			Assert.Equal(1280.0f, touch(TouchStatus.Move, 300, 200), 3);

			player.LoseLife();
			player.LoseLife();
			Assert.False(player.IsDead());
			player.LoseLife();
			Assert.True(player.IsDead());
		}

		[Fact]
		public void TheScoreboardScrollsNoFurtherThanItsFirstAndLastEntries()
		{
			Game game = new Game();
			// Scores 1 to 19 plus the screen's 20 make twenty entries, seven of them shown at a
			// time.
			for (int i = 1; i < 20; i++)
				HighscoreIO.AddHighScores(i);
			game.Engine.ChangeScreen(new ResultsScreen(game.Engine, game.Graphics, 20));
			Func<string, IEnumerable<int>> ranks = printed =>
				Regex.Matches(printed, "\\| (\\d+)\\. ").Select(m => int.Parse(m.Groups[1].Value));

			Assert.Equal(Enumerable.Range(1, 7), ranks(game.Frame(0.1f, Game.Touch("down", 400, 600))));
			// Dragging far up stops at the last seven, ranks 14 to 20; a new finger dragging far
			// down stops at ranks 1 to 7.
			Assert.Equal(Enumerable.Range(14, 7), ranks(game.Frame(0.1f, Game.Touch("move", 400, -5000))));
			game.Frame(0.1f, Game.Touch("up", 400, -5000));
			game.Frame(0.1f, Game.Touch("down", 400, 100));
			Assert.Equal(Enumerable.Range(1, 7), ranks(game.Frame(0.1f, Game.Touch("move", 400, 5000))));
		}

		[Fact]
		public void TheGameMusicMovesToTheNextSongWhenOneEnds()
		{
			string[] songs = { "Batty McFaddin", "Call to Adventure", "Fun in a Bottle", "The Builder" };
			Game game = new Game();
			SoundManager.GetInstance().ChangeState(SoundManager.State.GAME_PLAY);
			// The first song is read from its play line; the next is expected in the list's order,
			// wrapping from the last back to the first.
			string playing = Regex.Match(game.Frame(0.1f), "play (.*)\\.mp3").Groups[1].Value;

			// No new song starts within 19 s of real time, and one has started by 20.5 s.
			Thread.Sleep(19000);
			Assert.DoesNotContain("play", game.Frame(0.1f));
			Thread.Sleep(1500);
			string next = songs[(Array.IndexOf(songs, playing) + 1) % songs.Length];
			Assert.Contains("play " + next + ".mp3", game.Frame(0.1f));
		}

		[Fact]
		public void TapToContinueShowsOnlyOnceTheCutscenesSoundHasEnded()
		{
			Game game = new Game();
			game.Engine.ChangeScreen(new CutsceneScreen3(game.Engine, game.Graphics));
			Assert.Matches("play ClearThroat.wav\n.*: cutscene3.png\n", game.Frame(0.1f));
			Thread.Sleep(1100);
			Assert.Matches(": cutscene3.png \\| Tap to continue\n", game.Frame(0.1f));
		}
	}
}
