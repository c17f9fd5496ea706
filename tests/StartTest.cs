/*
 * Runs the built game as a child process with standard input and output redirected, gathers its
 * output lines into a queue as they arrive, and checks the splash timing with a stopwatch before
 * sending one tap. The assembly attribute runs tests one at a time, as they share Game's static
 * console reader and writer.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dodge.Tests
{
	// Job 1, start and splash: the built game run as its own process, touched through standard
	// input and read from the stand-in's frame and play lines.
	public class StartTest
	{
		private static string Next(BlockingCollection<string> lines)
		{
			string line;
			// Waits up to ten seconds for the next line; a game that prints nothing in that time
			// fails the test.
			Assert.True(lines.TryTake(out line, TimeSpan.FromSeconds(10)), "the game printed nothing more");
			return line;
		}

		[Fact]
		public void SplashLoadsTheAssetsAfterASecondAndATapAfterThreeOpensTheFirstCutscene()
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Dodge.dll"));
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			BlockingCollection<string> lines = new BlockingCollection<string>();
			using (Process game = Process.Start(start))
			{
				game.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
				game.BeginOutputReadLine();
				try
				{
					Assert.Equal("frame 1: menuBackground.png | Loading...", Next(lines));
					Stopwatch clock = Stopwatch.StartNew();
					Assert.Equal("play Brightly Fancy.mp3", Next(lines));
					Assert.InRange(clock.Elapsed.TotalSeconds, 0.9, 2.5);
					Assert.EndsWith(": menuBackground.png | Tap to play!", Next(lines));
					Assert.InRange(clock.Elapsed.TotalSeconds, 2.9, 4.5);

					game.StandardInput.WriteLine("down 0 0");
					game.StandardInput.Flush();
					Assert.Equal("play StreetTraffic.wav", Next(lines));
					Assert.EndsWith(": cutscene1.png", Next(lines));
				}
				finally
				{
					// Killing in finally stops the game even after a failed assertion.
					game.Kill();
				}
			}
		}
	}
}
