/*
 * Stand-in for the PSM runtime (Sce.PlayStation.Core.Imaging). Nothing is rasterised: a Font
 * checks that its file is there and measures text at an average glyph width, and an Image keeps
 * the text drawn into it, which the buffer from ToBuffer carries into a Texture2D for the frame
 * lines.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontStyle { Regular }
	public enum FontAlias { System }
	public enum ImageMode { Rgba }

	public struct ImageRect
	{
		public int Width, Height;

		public ImageRect(int width, int height) { Width = width; Height = height; }
	}

	public struct ImageSize
	{
		public int Width, Height;

		public ImageSize(int width, int height) { Width = width; Height = height; }
	}

	public struct ImagePosition
	{
		public int X, Y;

		public ImagePosition(int x, int y) { X = x; Y = y; }
	}

	public struct ImageColor
	{
		public int R, G, B, A;

		public ImageColor(int r, int g, int b, int a) { R = r; G = g; B = b; A = a; }
	}

	public struct FontMetrics
	{
		public int Height;
	}

	public class Font : IDisposable
	{
		private readonly int size;

		public Font(string fileName, int size, FontStyle style)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("Font file not found.", fileName);
			this.size = size;
		}

		public Font(FontAlias alias, int size, FontStyle style)
		{
			this.size = size;
		}

		public FontMetrics Metrics { get { return new FontMetrics { Height = size }; } }

		/// <summary>
		/// About six tenths of the size a character, the average advance of a sans-serif face.
		/// </summary>
		public int GetTextWidth(string text) { return (text.Length * size * 3 + 4) / 5; }

		public void Dispose() { }
	}

	public class Image : IDisposable
	{
		/// <summary>
		/// The text of the Image that each buffer from ToBuffer came from.
		/// </summary>
		internal static readonly ConditionalWeakTable<byte[], string> Texts = new ConditionalWeakTable<byte[], string>();

		private readonly ImageSize size;
		private string text = "";

		public Image(ImageMode mode, ImageSize size, ImageColor color) { this.size = size; }

		public void DrawText(string text, ImageColor color, Font font, ImagePosition position) { this.text += text; }

		public byte[] ToBuffer()
		{
			byte[] buffer = new byte[size.Width * size.Height * 4];
			Texts.Add(buffer, text);
			return buffer;
		}

		public void Dispose() { }
	}
}
