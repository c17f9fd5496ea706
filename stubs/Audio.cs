/*
 * Stand-in for the PSM runtime (Sce.PlayStation.Core.Audio). No sound is heard: Play prints
 * "play FILENAME", and a player's Status stays Playing until the file's own length has passed
 * (a WAV's from its header, an MP3's as NLayer decodes it), or until Stop or Dispose; a BgmPlayer
 * with Loop set keeps playing. A missing file throws FileNotFoundException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using NLayer;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing }
	public enum BgmStatus { Stopped, Playing }

	/// <summary>
	/// What SoundPlayer and BgmPlayer share: the file's name and length, and the time since Play.
	/// </summary>
	public abstract class AudioPlayer : IDisposable
	{
		private readonly string name;
		private readonly TimeSpan length;
		private readonly Stopwatch clock = new Stopwatch();
		private bool playing;

		internal AudioPlayer(string name, TimeSpan length)
		{
			this.name = name;
			this.length = length;
		}

		internal bool IsPlaying(bool loop) { return playing && (loop || clock.Elapsed < length); }

		public void Play()
		{
			Console.WriteLine("play " + name);
			playing = true;
			clock.Restart();
		}

		public void Stop() { playing = false; }

		public void Dispose() { playing = false; }
	}

	public class SoundPlayer : AudioPlayer
	{
		internal SoundPlayer(string name, TimeSpan length) : base(name, length) { }

		public float Volume { get; set; }

		public SoundStatus Status { get { return IsPlaying(false) ? SoundStatus.Playing : SoundStatus.Stopped; } }
	}

	public class BgmPlayer : AudioPlayer
	{
		internal BgmPlayer(string name, TimeSpan length) : base(name, length) { }

		public bool Loop { get; set; }

		public BgmStatus Status { get { return IsPlaying(Loop) ? BgmStatus.Playing : BgmStatus.Stopped; } }
	}

	public class Sound : IDisposable
	{
		private readonly string name;
		private readonly TimeSpan length;

		/// <summary>
		/// Walks the RIFF chunks for the byte rate in "fmt " and the size of "data".
		/// </summary>
		public Sound(string fileName)
		{
			name = Path.GetFileName(fileName);
			using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
			{
				reader.ReadBytes(12);
				int byteRate = 0;
				while (true)
				{
					string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
					int size = reader.ReadInt32();
					if (id == "data")
					{
						length = TimeSpan.FromSeconds((double)size / byteRate);
						break;
					}
					byte[] chunk = reader.ReadBytes(size + size % 2);
					if (id == "fmt ")
						byteRate = BitConverter.ToInt32(chunk, 8);
				}
			}
		}

		public SoundPlayer CreatePlayer() { return new SoundPlayer(name, length); }

		public void Dispose() { }
	}

	public class Bgm : IDisposable
	{
		private readonly string name;
		private readonly TimeSpan length;

		public Bgm(string fileName)
		{
			name = Path.GetFileName(fileName);
			using (MpegFile file = new MpegFile(fileName))
				length = file.Duration;
		}

		public BgmPlayer CreatePlayer() { return new BgmPlayer(name, length); }

		public void Dispose() { }
	}
}
