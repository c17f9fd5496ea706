/*
 * Draws one textured, tinted quad as a four-vertex triangle strip, using a shader shared by every
 * instance. The constructor fixes the texture size and the buffers. Rotate rewrites the vertex
 * positions, while SetTextureCoord and SetColor rewrite the other two streams. Render uploads all
 * three streams on each call, then builds a matrix that scales the unit quad to its scaled pixel
 * size and moves it to Position in clip space.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Framework;

namespace sybeDor
{
	public class SimpleSprite {

		const int indexSize = 4;

		/// <summary>
		/// Created by the first constructor call and reused by every sprite after that.
		/// </summary>
		private static ShaderProgram 	shaderProgram;
		
		protected GraphicsContext 		graphics;
		
		private ushort[] 				indices;
		private float[] 				vertices  = new float[12];
		/// <summary>
		/// Normalised UVs for the four corners in strip order; they cover the whole texture until
		/// SetTextureCoord is called.
		/// </summary>
		private float[] 				texcoords = new float[8] { 0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 0.0f, 1.0f, 1.0f};
		/// <summary>
		/// Every vertex starts white with full alpha, so the texture draws untinted until SetColor
		/// is called.
		/// </summary>
		private float[] 				colors    = new float[16] { 1.0f, 1.0f, 1.0f, 1.0f,
																1.0f, 1.0f, 1.0f, 1.0f,
																1.0f, 1.0f, 1.0f, 1.0f,
																1.0f, 1.0f, 1.0f, 1.0f};
		
		private VertexBuffer 			vertexBuffer;
		protected Texture2D 			texture;
		
		/// <summary>
		/// Render adds this to the vertex positions, so the quad is centred on it only after Rotate
		/// has run; the constructor's vertices span 0 to 1, which puts Position at a corner.
		/// </summary>
		public Vector3 Position;
		public Vector2 Scale = Vector2.One;
		public Vector2 Center;
		          
		protected Vector4 color = Vector4.One;
		
		private float width;
		private float height;
		public float angle;
		
		/// <summary>
		/// Scaled sizes; the width and height fields keep the raw texture dimensions.
		/// </summary>
		public float Width
		{
			get { return width * Scale.X; }
		}
		
		public float Height
		{
			get { return height * Scale.Y; }
		}

	    public SimpleSprite(GraphicsContext graphics, Texture2D texture)
		{
			if (shaderProgram == null)
			{
				shaderProgram = CreateSimpleSpriteShader();
			}

			if (texture == null)
			{
				throw new Exception("ERROR: texture is null.");
			}
			
		    this.graphics = graphics;
		    this.texture = texture;
			this.width    = texture.Width;
	        this.height   = texture.Height;
			this.angle = 0.0f;
	        
			// A unit quad starting at the origin; Rotate later replaces it with one centred on the
			// origin.
			Vector3 v0 = new Vector3( 0.0f, 0.0f, 0.0f);
			Vector3 v1 = new Vector3( 0.0f, 1.0f, 0.0f);
			Vector3 v2 = new Vector3( 1.0f, 0.0f, 0.0f);
			Vector3 v3 = new Vector3( 1.0f, 1.0f, 0.0f);


			vertices[ 0] =  v0.X;
			vertices[ 1] =  v0.Y;
			vertices[ 2] =  v0.Z;
			vertices[ 3] =  v1.X;
			vertices[ 4] =  v1.Y;
			vertices[ 5] =  v1.Z;
			vertices[ 6] =  v2.X;
			vertices[ 7] =  v2.Y;
			vertices[ 8] =  v2.Z;
			vertices[ 9] =  v3.X;
			vertices[10] =  v3.Y;
			vertices[11] =  v3.Z;

			indices = new ushort[indexSize];
			indices[0] = 0;
			indices[1] = 1;
			indices[2] = 2;
			indices[3] = 3;

			// Four vertices and four indices, with position, texcoord and colour streams in that
			// order, matching slots 0 to 2 used in Render.
			this.vertexBuffer = new VertexBuffer(indexSize, indexSize, 
						VertexFormat.Float3,
						VertexFormat.Float2,
					VertexFormat.Float4);
		}
		
		public void SetColor(Vector4 color)
		{
			SetColor(color.R, color.G, color.B, color.A);
		}
        
		public void SetColor(float r, float g, float b, float a)
		{
			this.color.R = r;
			this.color.G = g;
			this.color.B = b;
			this.color.A = a;
			
			for (int i = 0; i < colors.Length; i += 4)
			{
				colors[i + 0]  = r;
				colors[i + 1]  = g;
				colors[i + 2]  = b;
				colors[i + 3]  = a;
			}
		}
        
		/// <summary>
		/// Takes pixel coordinates and divides them by the texture size; for example, x1 = 128 on a
		/// texture 384 wide gives 0.333.
		/// </summary>
		public void SetTextureCoord(float x0, float y0, float x1, float y1)
		{
			texcoords[0]  = x0 / texture.Width;
			texcoords[1]  = y0 / texture.Height;
			texcoords[2]  = x0 / texture.Width;
			texcoords[3]  = y1 / texture.Height;
			texcoords[4]  = x1 / texture.Width;
			texcoords[5]  = y0 / texture.Height;
			texcoords[6]  = x1 / texture.Width;
			texcoords[7]  = y1 / texture.Height;
		}

		public void SetTextureCoord(Vector2 topLeft, Vector2 bottomRight)
		{
			SetTextureCoord( topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y );
		}
		
		public void Render()
		{
			graphics.SetShaderProgram(shaderProgram);
			graphics.Disable(EnableMode.DepthTest);

			
			float halfWidth  =  width  / 2.0f;
			float halfHeight =  height / 2.0f;
								
			vertexBuffer.SetVertices(0, vertices);
			vertexBuffer.SetVertices(1, texcoords);
			vertexBuffer.SetVertices(2, colors);
			vertexBuffer.SetIndices(indices);
			graphics.SetVertexBuffer(0, vertexBuffer);
				        
			graphics.SetTexture(0, texture);
			//Updated for Screen
			float screenW = graphics.Screen.Rectangle.Width;
			float screenH = graphics.Screen.Rectangle.Height;
			
			// Converts pixel units to clip space, which is 2 units across the screen, scaled by
			// the ratio of the configured factor to the actual screen size.
			float rwWidth = Dodge.Constants.WidthScaleFactor/screenW * 2f;
			float rhHeight = Dodge.Constants.HeightScaleFactor/screenH * 2f;
			
			// The diagonal scales the unit quad to pixel size and negates Y so that screen Y grows
			// downward; the last four values shift the origin to the top-left corner (-1, 1) and
			// then add Position.
			Matrix4 wTranslation = new Matrix4(
				Width * rwWidth, 0.0f,0.0f, 0.0f,
				0.0f, -Height * rhHeight, 0.0f, 0.0f,
				0.0f, 0.0f, 1.0f, 0.0f,
				-1.0f + Position.X*rwWidth, 1.0f - Position.Y*rhHeight, 0.0f, 1.0f		
			);

			shaderProgram.SetUniformValue(0, ref wTranslation);
			
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, indexSize);
		}

		private static ShaderProgram CreateSimpleSpriteShader()
		{
			 ShaderProgram _shaderProgram= new ShaderProgram("/Application/shaders/SimpleSprite.cgx");
			// Uniform slot 0 is the world matrix that Render sets before each draw.
			_shaderProgram.SetUniformBinding(0, "u_WorldMatrix");
			return _shaderProgram;
		}
		/// <summary>
		/// Rebuilds the quad from fixed corners each time, so angles don't accumulate; callers pass
		/// the absolute angle, as SetBounce does.
		/// </summary>
		public void Rotate(float angle)
		{
			this.angle = angle;
			
			Vector3 v0 = new Vector3(-0.5f, -0.5f,  0.0f);
			v0 = v0.RotateZ( angle );

			Vector3 v1 = new Vector3(-0.5f,  0.5f,  0.0f);
			v1 = v1.RotateZ( angle );

			Vector3 v2 = new Vector3( 0.5f, -0.5f,  0.0f);
			v2 = v2.RotateZ( angle );

			Vector3 v3 = new Vector3( 0.5f,  0.5f,  0.0f);
			v3 = v3.RotateZ( angle );
			
			vertices[ 0] =  v0.X;
			vertices[ 1] =  v0.Y;
			vertices[ 2] =  v0.Z;
			vertices[ 3] =  v1.X;
			vertices[ 4] =  v1.Y;
			vertices[ 5] =  v1.Z;
			vertices[ 6] =  v2.X;
			vertices[ 7] =  v2.Y;
			vertices[ 8] =  v2.Z;
			vertices[ 9] =  v3.X;
			vertices[10] =  v3.Y;
			vertices[11] =  v3.Z;
		}
	}
	
}
