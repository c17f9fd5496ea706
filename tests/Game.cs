using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Framework;

namespace Dodge.Tests
{
	// Touch lines for the stand-in's standard input reader, one at a time: Send returns once the
	// reader has queued the line and come back for the next, so the next CheckEvents takes it.
	public class TouchInput : TextReader
	{
		private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
		private readonly SemaphoreSlim reading = new SemaphoreSlim(0);

		public override string ReadLine()
		{
			reading.Release();
			return lines.Take();
		}

		public void Send(string line)
		{
			reading.Wait();
			lines.Add(line);
			reading.Wait();
			reading.Release();
		}
	}

	// The game as GameFramework starts it, with no highscores saved. The textures, sounds, music
	// and highscore count are static, and an earlier test may have released or counted them, so
	// they are made afresh first, as the splash screen makes them.
	public class Game
	{
		private static readonly TouchInput input = new TouchInput();
		private static readonly StringWriter output = new StringWriter();

		public readonly GameFramework Engine = new GameFramework();
		// For the parts that a test builds itself; every context draws on the one screen.
		public readonly GraphicsContext Graphics = new GraphicsContext();

		static Game()
		{
			Console.SetIn(input);
			Console.SetOut(output);
			SystemEvents.CheckEvents();
		}

		public const string HIGHSCORES = "/Documents/Highscores/hs.txt";

		public Game()
		{
			if (File.Exists(HIGHSCORES))
				File.Delete(HIGHSCORES);
			sybeDor.Assets.Preload();
			sybeDor.Assets.Load();
			SoundManager.GetInstance().Load();
			SoundManager.GetInstance().ChangeState(SoundManager.State.GAME_SPLASH);
			new HighscoreIO();
			Engine.Initialize();
			output.GetStringBuilder().Clear();
		}

		// Runs one frame of fDeltaTime seconds with the touch line, if any; returns what the
		// stand-in printed since the last frame.
		public string Frame(float fDeltaTime, string touch = null)
		{
			if (touch != null)
				input.Send(touch);
			Engine.Frame(fDeltaTime);
			string printed = output.ToString();
			output.GetStringBuilder().Clear();
			return printed;
		}

		// A touch line at a point of the game's 1280x720 space.
		public static string Touch(string status, float x, float y)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", status, x / Constants.WIDTH - 0.5f, y / Constants.HEIGHT - 0.5f);
		}
	}
}
