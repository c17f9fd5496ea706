/*
 * A text that SampleDraw caches: drawn once in its colour into a texture of the text's size, and
 * drawn as a quad at PositionX, PositionY. DrawSprite arms the life timer at each draw and
 * SampleDraw.Update counts it down, so a sprite not drawn for LIFE_FRAMES frames is dropped.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace sybeDor
{
	public class SampleSprite : IDisposable
	{
		private const int LIFE_FRAMES = 3;
		private int lifeTimer;

		public int PositionX;
		public int PositionY;
		public VertexBuffer Vertices;
		public Texture2D Texture;

		public SampleSprite(string text, uint argb, Font font, int positionX, int positionY)
		{
			int width = font.GetTextWidth(text);
			int height = font.Metrics.Height;

			Image image = new Image(ImageMode.Rgba, new ImageSize(width, height), new ImageColor(0, 0, 0, 0));
			image.DrawText(text, new ImageColor((int)(argb >> 16) & 0xff, (int)(argb >> 8) & 0xff, (int)argb & 0xff, (int)(argb >> 24) & 0xff),
			               font, new ImagePosition(0, 0));
			Texture = new Texture2D(width, height, false, PixelFormat.Rgba);
			Texture.SetPixels(0, image.ToBuffer());
			image.Dispose();

			// The corners in the fan order DrawSprite draws, (0,0), (w,0), (w,h), (0,h), each with
			// its texture coordinate.
			Vertices = new VertexBuffer(4, VertexFormat.Float3, VertexFormat.Float2);
			Vertices.SetVertices(0, new float[] { 0, 0, 0, width, 0, 0, width, height, 0, 0, height, 0 });
			Vertices.SetVertices(1, new float[] { 0, 0, 1, 0, 1, 1, 0, 1 });

			PositionX = positionX;
			PositionY = positionY;
			SetLifeTimer();
		}

		public Matrix4 CreateModelMatrix()
		{
			return Matrix4.Translation(new Vector3(PositionX, PositionY, 0.0f));
		}

		public void SetLifeTimer()
		{
			lifeTimer = LIFE_FRAMES;
		}

		public bool CheckLifeTimer()
		{
			lifeTimer--;
			return lifeTimer > 0;
		}

		public void Dispose()
		{
			Texture.Dispose();
			Vertices.Dispose();
		}
	}
}
