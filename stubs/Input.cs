/*
 * Stand-in for the PSM runtime (Sce.PlayStation.Core.Input and .Environment). The touch screen is
 * standard input, read on a background thread, one touch a line: "down X Y", "move X Y" or
 * "up X Y", with X and Y in PSM touch coordinates (-0.5 to 0.5 across the screen, 0 0 its centre).
 * Each CheckEvents takes the next waiting line, if any, as that frame's touch data; a line of
 * another form gives no touch.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up, Move }

	public struct TouchData
	{
		public float X, Y;
		public TouchStatus Status;
	}

	public static class Touch
	{
		internal static List<TouchData> Data = new List<TouchData>();

		public static List<TouchData> GetData(int deviceIndex) { return Data; }
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

		static SystemEvents()
		{
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					lines.Enqueue(line);
			});
			reader.IsBackground = true;
			reader.Start();
		}

		public static void CheckEvents()
		{
			Touch.Data = new List<TouchData>();
			string line;
			if (!lines.TryDequeue(out line))
				return;
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (words.Length != 3
				|| !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return;
			TouchStatus status = words[0] == "down" ? TouchStatus.Down : words[0] == "move" ? TouchStatus.Move
				: words[0] == "up" ? TouchStatus.Up : TouchStatus.None;
			if (status != TouchStatus.None)
				Touch.Data.Add(new TouchData { X = x, Y = y, Status = status });
		}
	}
}
