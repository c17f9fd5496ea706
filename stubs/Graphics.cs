/*
 * Stand-in for the PSM runtime (Sce.PlayStation.Core.Graphics). It renders nothing: the
 * GraphicsContext is a 960x544 screen (the PS Vita's) that notes which texture each draw call
 * used, and SwapBuffers, which paces the loop to about 60 frames a second, prints a line
 *   frame N: ITEM | ITEM | ...
 * whenever the textures drawn in a frame differ from those of the frame before. A texture loaded
 * from a file is named by its file name, one filled from an Image by the text drawn into it.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum EnableMode { Blend, DepthTest }
	public enum BlendFuncMode { Add }
	public enum BlendFuncFactor { SrcAlpha, OneMinusSrcAlpha }
	public enum DrawMode { TriangleStrip, TriangleFan }
	public enum VertexFormat { Float2 = 2, Float3 = 3, Float4 = 4 }
	public enum PixelFormat { Rgba }

	public class FrameBuffer
	{
		public int Width { get { return Rectangle.Width; } }
		public int Height { get { return Rectangle.Height; } }
		public ImageRect Rectangle { get; }

		internal FrameBuffer(int width, int height) { Rectangle = new ImageRect(width, height); }
	}

	public class GraphicsContext : IDisposable
	{
		private readonly FrameBuffer screen = new FrameBuffer(960, 544);
		private Texture2D texture;

		// The device has one screen, which every context draws on.
		private static readonly Stopwatch pace = Stopwatch.StartNew();
		private static List<string> drawn = new List<string>();
		private static List<string> previous = new List<string>();
		private static int frames;

		public FrameBuffer Screen { get { return screen; } }

		public FrameBuffer GetFrameBuffer() { return screen; }

		public void SetTexture(int index, Texture2D texture) { this.texture = texture; }

		/// <summary>
		/// Notes the texture set since the last draw, if any; a draw without one (a filled shape)
		/// notes nothing.
		/// </summary>
		public void DrawArrays(DrawMode mode, int first, int count)
		{
			if (texture != null)
				drawn.Add(texture.Label);
			texture = null;
		}

		public void SwapBuffers()
		{
			frames++;
			if (!drawn.SequenceEqual(previous))
				Console.WriteLine("frame " + frames + ": " + string.Join(" | ", drawn));
			previous = drawn;
			drawn = new List<string>();

			double wait = 1000.0 / 60 - pace.Elapsed.TotalMilliseconds;
			if (wait > 0)
				Thread.Sleep(TimeSpan.FromMilliseconds(wait));
			pace.Restart();
		}

		public void Clear() { }
		public void SetShaderProgram(ShaderProgram program) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void Enable(EnableMode mode) { }
		public void Disable(EnableMode mode) { }
		public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor source, BlendFuncFactor destination) { }
		public void Dispose() { }
	}

	public class Texture2D : IDisposable
	{
		internal string Label;

		public int Width { get; }
		public int Height { get; }

		/// <summary>
		/// Reads the size from the PNG header: width and height are the big-endian words at bytes
		/// 16 and 20, inside the IHDR chunk. A missing file throws FileNotFoundException.
		/// </summary>
		public Texture2D(string fileName, bool mipmap)
		{
			byte[] header = new byte[24];
			using (FileStream file = File.OpenRead(fileName))
				file.ReadExactly(header);
			if (header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
				throw new InvalidDataException(fileName + " is not a PNG file");
			Width = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16));
			Height = BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20));
			Label = Path.GetFileName(fileName);
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Takes the pixels; a buffer that came from an Image brings that Image's text along.
		/// </summary>
		public void SetPixels(int level, byte[] pixels)
		{
			Image.Texts.TryGetValue(pixels, out Label);
		}

		public void Dispose() { }
	}

	public class ShaderProgram : IDisposable
	{
		private readonly Dictionary<string, int> uniforms = new Dictionary<string, int>();

		/// <summary>
		/// Reads the compiled shader, which the stand-in does not run; a missing file throws.
		/// </summary>
		public ShaderProgram(string fileName) : this(File.ReadAllBytes(fileName)) { }

		public ShaderProgram(byte[] fileImage) { }

		public void SetUniformBinding(int index, string name) { uniforms[name] = index; }

		public int FindUniform(string name)
		{
			int index;
			return uniforms.TryGetValue(name, out index) ? index : -1;
		}

		public void SetAttributeBinding(int index, string name) { }
		public void SetUniformValue(int index, ref Matrix4 value) { }
		public void SetUniformValue(int index, ref Vector4 value) { }
		public void Dispose() { }
	}

	public class VertexBuffer : IDisposable
	{
		private readonly VertexFormat[] formats;

		public int VertexCount { get; }

		public VertexBuffer(int vertexCount, params VertexFormat[] formats) : this(vertexCount, 0, formats) { }

		public VertexBuffer(int vertexCount, int indexCount, params VertexFormat[] formats)
		{
			VertexCount = vertexCount;
			this.formats = formats;
		}

		/// <summary>
		/// The buffer holds VertexCount values of the stream's format, so an array of another
		/// length throws.
		/// </summary>
		public void SetVertices(int stream, float[] vertices)
		{
			if (vertices.Length != VertexCount * (int)formats[stream])
				throw new ArgumentException("the array does not fit the format of stream " + stream);
		}

		public void SetIndices(ushort[] indices) { }
		public void Dispose() { }
	}
}
