/*
 * Drives whole games through Game: each test makes a fresh Game, may jump straight to a screen
 * with ChangeScreen, then runs frames with touch lines and matches the printed text with regular
 * expressions. Frame returns only what was printed since the previous frame, so each assertion
 * sees one frame's lines, including the play lines of sounds started in it. Some tests also check
 * static state afterwards, such as released assets, the sound player or the highscore file.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sce.PlayStation.Core.Imaging;
using sybeDor;
using Xunit;

namespace Dodge.Tests
{
	// One test a job of ../shared/JOBS.md after the start (StartTest), each read from what the
	// stand-in prints: the frame lines and the sounds played.
	public class JobTests
	{
		/// <summary>
		/// Takes the first number after "Score:", with or without a space; if there is none the
		/// group is empty and int.Parse throws, so a frame that shows no score fails the test.
		/// </summary>
		private static int Score(string printed)
		{
			return int.Parse(Regex.Match(printed, "Score: ?(\\d+)").Groups[1].Value);
		}

		[Fact]
		public void ATapMovesEachCutsceneOnAndTheFourthIntoARound()
		{
			Game game = new Game();
			game.Frame(3.5f);
			// (640, 360) is the centre of the 1280x720 space, so this is the line "down 0 0", sent
			// again before each of the next five frames.
			string tap = Game.Touch("down", 640, 360);
			Assert.Matches("play StreetTraffic.wav\n.*: cutscene1.png\n", game.Frame(0.1f, tap));
			Assert.Matches("play StreetTraffic.wav\nplay Thinking.wav\n.*: cutscene2.png\n", game.Frame(0.1f, tap));
			Assert.Matches("play ClearThroat.wav\n.*: cutscene3.png\n", game.Frame(0.1f, tap));
			Assert.Matches("play Singing.wav\n.*: cutscene4.png\n", game.Frame(0.1f, tap));
			Assert.Matches(": operaBackground.png \\| operaPlayer.png \\| Score: 0\n", game.Frame(0.1f, tap));

			Assert.Null(Assets.cutscene1Background);
			Assert.Null(SoundManager.GetInstance().m_pSoundPlayerSinging);
		}

		[Fact]
		public void ACaughtCoinAddsFiftyAndTheThirdHitShowsTheRoundsScore()
		{
			Game game = new Game();
			game.Engine.ChangeScreen(new GameScreen(game.Engine, game.Graphics));
			int iScore = Score(game.Frame(0.1f, Game.Touch("down", 640, 360)));

			// Drag the player across the stage until it meets a coin; each frame adds ten a second.
			string printed = "";
			int iHits = 0;
			for (int i = 0; !printed.Contains("play Coin.wav"); i++)
			{
				Assert.True(i < 200, "no coin was caught");
				// The finger walks a grid of seven columns by four rows: x = 200 + 150 * (i % 7)
				// runs from 200 to 1100 and y = 150 + 150 * (i / 7 % 4) from 150 to 600, so i = 9
				// gives (500, 300) and the path repeats every 28 frames.
				printed = game.Frame(0.1f, Game.Touch("move", 200 + 150 * (i % 7), 150 + 150 * (i / 7 % 4)));
				Assert.DoesNotContain("Sidewalk Shade", printed);
				iHits += Regex.Matches(printed, "play Splat").Count;
				// A 0.1 s frame adds 1, and a caught coin adds 50 more, giving 51.
				Assert.Equal(iScore + (printed.Contains("play Coin.wav") ? 51 : 1), Score(printed));
				iScore = Score(printed);
			}

			// Then let go and stand until the third hit.
			string touch = Game.Touch("up", 640, 360);
			for (int i = 0; !printed.Contains("play Sidewalk Shade.mp3"); i++)
			{
				Assert.True(i < 3000, "the round never ended");
				printed = game.Frame(0.1f, touch);
				touch = null;
				iHits += Regex.Matches(printed, "play Splat").Count;
				// The score is counted here instead of read, since the frame that ends the round
				// shows it only in the form checked below.
				iScore += printed.Contains("play Coin.wav") ? 51 : 1;
			}
			Assert.Equal(3, iHits);
			Assert.Contains("| Score:" + iScore + " |", printed);
		}

		[Fact]
		public void TheResultsSaveAndListTheScoreAndTapsOpenAboutOrANewRound()
		{
			Game game = new Game();
			// The table starts empty, as Game deleted the file, so 1234 becomes rank 1 and the
			// file's first line.
			game.Engine.ChangeScreen(new ResultsScreen(game.Engine, game.Graphics, 1234));
			string printed = game.Frame(0.1f);
			Assert.Matches("play Sidewalk Shade.mp3\n.*scoreboardBackground.png \\| Highscores \\| 1. 1234 \\|.*Play Again! \\| Score:1234", printed);
			Assert.Equal("1234", File.ReadLines(Game.HIGHSCORES).First());

			Assert.Contains("Developed by", game.Frame(0.1f, Game.Touch("down", 1200, 25)));

			game.Engine.ChangeScreen(new ResultsScreen(game.Engine, game.Graphics, 1));
			Assert.Matches(": operaBackground.png \\| operaPlayer.png \\| Score: 0\n", game.Frame(0.1f, Game.Touch("down", 900, 600)));
		}

		[Fact]
		public void ATapOnTheAboutScreenGoesBackToTheResults()
		{
			Game game = new Game();
			game.Engine.ChangeScreen(new MoreInfoScreen(game.Engine, game.Graphics));
			Assert.Contains("Thanks for playing | Tap to go back", game.Frame(0.1f));
			// The score of 0 that the way back brings is drawn on the 960x544 screen too.
			SampleSprite score = new SampleSprite("Score:0", 0xffffffff, new Font("/Application/resources/font.ttf", 80, FontStyle.Regular), 0, 0);
			SampleDraw.AddSprite("Score:0", score);
			Assert.Matches("Play Again! \\| Score:0 \\| About", game.Frame(0.1f, Game.Touch("down", 640, 360)));
			Assert.InRange(score.PositionX, 0, 959);
		}

		[Fact]
		public void LoadReadsBackWhatSaveWroteAndTheFirstLoadMakesTheFile()
		{
			new Game();
			Assert.True(File.Exists(Game.HIGHSCORES));
			Assert.Equal(-1, HighscoreIO.m_pHighscores[0]);

			HighscoreIO.AddHighScores(50);
			HighscoreIO.AddHighScores(300);
			HighscoreIO.AddHighScores(120);
			// Scores added in any order are saved highest first, each line followed by a line with
			// its date.
			HighscoreIO.Save();
			string[] dates = HighscoreIO.m_pHighscoresDateTime.Take(3).ToArray();
			Assert.Equal(new[] { "300", dates[0], "120", dates[1], "50", dates[2] }, File.ReadAllLines(Game.HIGHSCORES));

			// Spoils the first entry in memory so that only Load can bring back 300 and its date.
			HighscoreIO.m_pHighscores[0] = 0;
			HighscoreIO.m_pHighscoresDateTime[0] = null;
			new HighscoreIO();
			HighscoreIO.Load();
			Assert.Equal(new[] { 300, 120, 50, -1 }, HighscoreIO.m_pHighscores.Take(4));
			Assert.Equal(dates, HighscoreIO.m_pHighscoresDateTime.Take(3));
		}

		[Fact]
		public void TheSameTextKeepsItsSpriteAndATextNoLongerDrawnIsDropped()
		{
			Game game = new Game();
			Font font = new Font("/Application/resources/font.ttf", 30, FontStyle.Regular);
			SampleSprite sprite = new SampleSprite("Cached", 0xffffffff, font, 0, 0);
			SampleDraw.AddSprite("Cached", sprite);

			// Positions are given in the game's space and scaled to the 960x544 screen.
			SampleDraw.DrawText("Cached", 0xffffffff, font, 400, 360);
			SampleDraw.DrawText("Cached", 0xffffffff, font, 800, 360);
			// 800 of the 1280-wide space scales to 800 * 960 / 1280 = 600, so the second draw
			// moved the stored sprite instead of making another.
			Assert.Equal(600, sprite.PositionX);
			Assert.Matches(": Cached \\| Cached \\| menuBackground.png \\| Loading...\n", game.Frame(0.1f));

			game.Frame(0.1f);
			game.Frame(0.1f);
			game.Frame(0.1f);
			// After three frames without it the text is drawn again, yet the old sprite stays at
			// 600, so a new one was made in its place.
			SampleDraw.DrawText("Cached", 0xffffffff, font, 0, 0);
			Assert.Equal(600, sprite.PositionX);

			// A sprite stored under a key of its own is found and moved by that key.
			SampleSprite keyed = new SampleSprite("Keyed", 0xffffffff, font, 0, 0);
			SampleDraw.AddSprite("key", keyed);
			SampleDraw.AddSprite("key", "Keyed", 0xffffffff, font, 100, 50);
			Assert.Equal(100, keyed.PositionX);
		}
	}
}
