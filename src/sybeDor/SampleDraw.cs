/*
 * Draws everything on screen through one shared GraphicsContext: text becomes sprites cached in a
 * dictionary, and filled rectangles and circles are scaled unit shapes in vertex buffers built
 * once. Init must run first, because it stores the context, loads two shaders from embedded
 * resources and builds the matrices that map pixel positions with (0,0) at the top-left. Each
 * frame, callers draw through DrawText, FillRect, FillCircle or DrawSprite, then call Update,
 * which deletes sprites whose life timer has run out. Term disposes the sprites, font, buffers and
 * shaders, and clears the context.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Dodge;

using Sce.PlayStation.Core;																			// for Matrix(), Font(),...
using Sce.PlayStation.Core.Graphics;																// for Texture2D, ...
using Sce.PlayStation.Core.Imaging;																	// for Font
using Sce.PlayStation.Core.Input;																	// for TouchData

namespace sybeDor
{
	/// <summary>
	/// サンプルのための共通 描画クラス.
	/// サンプルに表示される文字列・四角形等はこのクラスのメソッドで描画されています.
	/// </summary>
	public static class SampleDraw
	{
		/// <summary>
		/// Set by Init and cleared by Term; Width, Height and every draw call read it, so none of
		/// them work outside that window.
		/// </summary>
		private static GraphicsContext graphics;
		private static ShaderProgram textureShaderProgram;
		private static ShaderProgram colorShaderProgram;
		/// <summary>
		/// Built once in Init from the frame buffer size at that moment; it is not rebuilt if the
		/// buffer size changes later.
		/// </summary>
		private static Matrix4 projectionMatrix;
		private static Matrix4 viewMatrix;

		/// <summary>
		/// Four corners of a 1x1 square; FillVertices scales it to the requested width and height.
		/// </summary>
		private static VertexBuffer rectVertices;
		/// <summary>
		/// Thirty-six points on a circle of radius 1 around the origin; FillVertices scales it by
		/// the radius and moves it to the centre.
		/// </summary>
		private static VertexBuffer circleVertices;

		/// <summary>
		/// Owns every stored sprite: RemoveSprite and ClearSprite dispose a sprite before dropping
		/// it.
		/// </summary>
		private static Dictionary<string, SampleSprite> spriteDict;
		/// <summary>
		/// Only grows between ClearSprite calls, so each nameless key is used once.
		/// </summary>
		private static int spriteNamelessCount;

		private static Font defaultFont;
		/// <summary>
		/// Only a reference: SetFont does not take ownership, and Term disposes defaultFont alone.
		/// </summary>
		private static Font currentFont;

		/// <summary>
		/// The game's own space, in which ScoreBoard and TabSet keep their bounds and turn touches.
		/// </summary>
		public static int s_iScreenWidth = Constants.WIDTH;
		public static int s_iScreenHeight = Constants.HEIGHT;


		/// <summary>
		/// 初期化します.
		/// プログラムの最初で一度だけ実行すれば良いです.
		/// </summary>
		/// <param name="graphicsContext">描画オブジェクト.それ以外のサンプルコードの描画をするGraphicsContextクラスのオブジェクトを渡します.</param>
		/// <param name="swInit">Init以前に経過したストップウォッチ</param>
		/// <returns>処理が成功した時trueを返します.</returns>
		public static bool Init(GraphicsContext graphicsContext, Stopwatch swInit = null)
		{
			// GraphicsContextの取得
			graphics = graphicsContext;

			// シェーダの作成
			textureShaderProgram = createSimpleTextureShader();
			// graphics must already be stored here, because Width and Height on the next lines
			// read its frame buffer.
			colorShaderProgram = createSimpleColorShader();
			projectionMatrix = Matrix4.Ortho(0, Width, 0, Height, 0, 32768);
			// The camera sits at y = Height looking along +z with up pointing down, so world x is
			// kept and world y becomes Height − y; a point at y = 0 lands at the top of the Ortho
			// range, which puts (0,0) at the top-left with y growing downward.
			viewMatrix = Matrix4.LookAt(new Vector3(0, Height, 0), new Vector3(0, Height, 1), new Vector3(0, -1, 0));
		
			// 四角形の頂点バッファを作成
			int numVertices = 4;	// x(float),y(float),z(float)
			rectVertices = new VertexBuffer(numVertices, VertexFormat.Float3);
			// Listed in fan order (0,0), (1,0), (1,1), (0,1), so a TriangleFan over the four
			// points fills the square.
			rectVertices.SetVertices(0, new float[] {
				0.0f, 0.0f, 0.0f,
				1.0f, 0.0f, 0.0f,
				1.0f, 1.0f, 0.0f,
				0.0f, 1.0f, 0.0f,
			});

			// 円の頂点バッファを作成
			int numCircleVertices = 36;	// x(float),y(float),z(float)
			circleVertices = new VertexBuffer(numCircleVertices, VertexFormat.Float3);
			float[] cv = new float[numCircleVertices * 3];
			for (int i = 0; i < numCircleVertices; i++)
			{
				// Each step is 10 degrees, so i = 9 gives 90 degrees and the point (0,1), and the
				// last point, i = 35, sits at 350 degrees; a fan over these rim points fills the
				// polygon because it is convex.
				float r = (i * 10) / 180.0f * FMath.PI;					// 0-36 の角度を 0.0-2.0*M_PI のラジアン値に変換
				cv[3 * i + 0] = FMath.Cos(r);
				cv[3 * i + 1] = FMath.Sin(r);
				cv[3 * i + 2] = 0.0f;
			}
			circleVertices.SetVertices(0, cv);

			// デフォルトフォントを作成
			defaultFont = new Font(FontAlias.System, 24, FontStyle.Regular);	// Sansserif等で作ると、Debugビルド時に:
																				// hi_errors_internal_nfx.cpp:8057: NfxAppInit : FIOS Ver.2的な、Could not open nfx file
																				// ってデバッグ出力が出る。とりあえずはこれで。
			SetDefaultFont();

			// SpriteのDictionaryを初期化
			spriteDict = new Dictionary<string, SampleSprite>();
			// Nameless keys start again at "[nameless]:0".
			spriteNamelessCount = 0;

			// Always true; a missing shader resource surfaces as an exception from the shader
			// loaders instead.
			return true;
		}

		/// <summary>
		/// 後片付けします
		/// プログラムの最後で一度だけ実行すれば良いです.
		/// </summary>
		public static void Term()
		{
			// Spriteを削除
			ClearSprite();

			// デフォルトフォントの削除
			defaultFont.Dispose();

			// 円の頂点バッファを削除
			circleVertices.Dispose();

			// 四角形の頂点バッファを削除
			rectVertices.Dispose();

			// シェーダの削除
			colorShaderProgram.Dispose();
			// After Term, graphics is null, so Width, Height and any draw call throw until Init
			// runs again.
			textureShaderProgram.Dispose();

			// GraphicsContextを解放
			graphics = null;
		}

		/// <summary>
		/// 描画バッファの幅をピクセル単位で取得します.
		/// </summary>
		/// <returns>描画バッファの幅.</returns>
		public static int Width
		{
			get
			{
				// Read from the frame buffer on every access, not cached.
				return graphics.GetFrameBuffer().Width;
			}
		}

		/// <summary>
		/// 描画バッファの高さをピクセル単位で取得します.
		/// </summary>
		/// <returns>描画バッファの高さ.</returns>
		public static int Height
		{
			get
			{
				return graphics.GetFrameBuffer().Height;
			}
		}

		public static int TouchPixelX(TouchData touchData)
		{
			// Maps the touch coordinate to pixels by adding 0.5 and multiplying by the size: -0.5
			// gives 0, 0 gives Width / 2 (480 for a width of 960), and 0.5 gives Width.
			return (int)((touchData.X + 0.5f) * Width);
		}

		public static int TouchPixelY(TouchData touchData)
		{
			return (int)((touchData.Y + 0.5f) * Height);
		}

		/// <summary>
		/// Spriteを名前なしのキーで登録し、管理します.
		/// </summary>
		/// <param name="sprite">登録するSpriteのインスタンス.</param>
		public static void AddSprite(SampleSprite sprite)
		{
			// The counter goes up even if the key is already taken, so a nameless key is never
			// tried twice.
			AddSprite("[nameless]:" + spriteNamelessCount, sprite);
			spriteNamelessCount++;
		}

		/// <summary>
		/// Spriteをキーで登録し、管理します.
		/// </summary>
		/// <param name="key">Dictionaryに登録する際のキー.</param>
		/// <param name="sprite">登録するSpriteのインスタンス.</param>
		public static void AddSprite(string key, SampleSprite sprite)
		{
			// A duplicate key is ignored: the given sprite is not stored and is not disposed, so
			// it stays the caller's to dispose.
			if (!spriteDict.ContainsKey(key))
			{
				spriteDict.Add(key, sprite);
			}
		}

		/// <summary>
		/// 文字列からSpriteを作成し、Spriteを管理します.
		/// </summary>
		/// <param name="key">Dictionaryに登録する際のキー.</param>
		/// <param name="text">描画する文字列.</param>
		/// <param name="argb">描画する文字の色.</param>
		/// <param name="font">描画に使用するフォント.</param>
		/// <param name="positionX">テクスチャの左上のピクセル位置X(px).</param>
		/// <param name="positionY">テクスチャの左上のピクセル位置Y(px).</param>
		public static void AddSprite(string key, string text, uint argb, Font font, int positionX, int positionY)
		{
			// If a sprite is already stored under the key, only its position changes; no new
			// texture is built, and the stored sprite keeps its colour and font.
			if (!spriteDict.ContainsKey(key))
			{
				AddSprite(key, new SampleSprite(text, argb, font, positionX, positionY));
			}
			else
			{
				SampleSprite s = spriteDict[key];
				s.PositionX = positionX;
				s.PositionY = positionY;
			}
		}

		/// <summary>
		/// 文字列からSpriteを作成し、Spriteを管理します.
		/// KeyにはTextの文字列を使用します.
		/// Fontにはcurrent fontを使用します.
		/// </summary>
		/// <param name="text">描画する文字列.</param>
		/// <param name="argb">描画する文字の色.</param>
		/// <param name="positionX">テクスチャの左上のピクセル位置X(px).</param>
		/// <param name="positionY">テクスチャの左上のピクセル位置Y(px).</param>
		public static void AddSprite(string text, uint argb, int positionX, int positionY)
		{
			// The text is also the key, so each distinct string gets one cached sprite that later
			// calls only move.
			AddSprite(text, text, argb, currentFont, positionX, positionY);
		}

		/// <summary>
		/// Spriteを削除する
		/// </summary>
		/// <param name="key">登録時に使用したキー.</param>
		public static void RemoveSprite(string key)
		{
			if (spriteDict.ContainsKey(key))
			{
				// Disposed before removal, because after Remove the dictionary no longer holds a
				// reference to it.
				spriteDict[key].Dispose();
				spriteDict.Remove(key);
			}
		}

		/// <summary>
		/// すべてのSpriteを削除する。
		/// </summary>
		public static void ClearSprite()
		{
			// Only disposes inside the loop; the dictionary is cleared afterwards, since changing
			// it during the foreach would throw.
			foreach (var key in spriteDict.Keys)
			{
				spriteDict[key].Dispose();
			}
			spriteDict.Clear();
			spriteNamelessCount = 0;
		}

		// すべてのSpriteの状態を更新する
		/// <summary>
		/// Spriteの状態を更新します.
		/// 寿命が尽きたSpriteは削除されます.
		/// </summary>
		public static void Update()
		{
			// delete lifetime zero sprites in Update()
			int n = 0;
			// Keys are collected first and removed in a second loop, because removing from a
			// Dictionary while enumerating it throws InvalidOperationException.
			string[] deleteKeys = new string[spriteDict.Count];
			foreach (var key in spriteDict.Keys)
			{
				if (!spriteDict[key].CheckLifeTimer())
				{
					deleteKeys[n] = key;
					n++;
				}
			}

			for (int i = 0; i < n; i++)
			{
				if (deleteKeys[i] != null)
				{
					RemoveSprite(deleteKeys[i]);
				}
			}
		}

		/// <summary>
		/// 指定したSpriteを表示する
		/// </summary>
		/// <param name="key">登録時に使用したキー.</param>
		public static void DrawSprite(string key)
		{
			if (spriteDict.ContainsKey(key))
			{
				DrawSprite(spriteDict[key]);
			}
		}

		/// <summary>
		/// 指定したSpriteを表示する
		/// </summary>
		/// <param name="sprite">描画するスプライト.</param>
		public static void DrawSprite(SampleSprite sprite)
		{
			// Model, then view, then projection: the sprite's own matrix places it in pixel space
			// before the shared top-left mapping is applied.
			Matrix4 mat = sprite.CreateModelMatrix();
			Matrix4 wvp = projectionMatrix * viewMatrix * mat;

			// WVPを送る
			textureShaderProgram.SetUniformValue(0, ref wvp);

			// 基本色加算テクスチャの描画の準備をする
			graphics.SetShaderProgram(textureShaderProgram);
			// Uniform 0 and attribute slots 0 and 1 match the bindings set in
			// createSimpleTextureShader.
			graphics.SetVertexBuffer(0, sprite.Vertices);
			graphics.SetTexture(0, sprite.Texture);
			// Standard alpha blending: colour = src * srcAlpha + dst * (1 − srcAlpha), so
			// transparent text pixels leave the background visible.
			graphics.Enable(EnableMode.Blend);
			graphics.SetBlendFunc(BlendFuncMode.Add,									// NOTE:: 必ずEnable(EnableMode.Blend)を
								BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);	// 呼んでいることを確認してください

			// スプライトの描画をする.
			graphics.DrawArrays(DrawMode.TriangleFan, 0, 4);
			// Re-arms the timer after each draw; Update deletes any sprite whose CheckLifeTimer
			// reports false, so a sprite that stops being drawn can be removed.
			sprite.SetLifeTimer();
		}

		/// <summary>
		/// current fontを取得します.
		/// </summary>
		/// <returns>current font</returns>
		public static Font CurrentFont
		{
			get
			{
				return currentFont;
			}
		}

		/// <summary>
		/// デフォルトフォントをcurrent fontに設定します.
		/// </summary>
		/// <returns>以前のフォント</returns>
		public static Font SetDefaultFont()
		{
			return SetFont(defaultFont);
		}

		/// <summary>
		/// フォントを設定します
		/// </summary>
		/// <param name="font">フォント</param>
		/// <returns>以前のフォント</returns>
		public static Font SetFont(Font font)
		{
			// Returns the previous font so a caller can restore it: old = SetFont(f); draw;
			// SetFont(old).
			Font old = currentFont;
			currentFont = font;
			return old;
		}

		/// <summary>
		/// 文字列を表示する
		/// 左上が0,0です
		/// </summary>
		/// <param name="text">描画する文字列.</param>
		/// <param name="argb">描画する文字の色.</param>
		/// <param name="font">描画に使用するフォント.</param>
		/// <param name="positionX">テクスチャの左上のピクセル位置X(px).</param>
		/// <param name="positionY">テクスチャの左上のピクセル位置Y(px).</param>
		public static void DrawText(string text, uint argb, Font font, int positionX, int positionY)
		{
			// AddSpriteする際にscaleをかける
			positionX = (int)(positionX * Constants.WidthScaleFactor);
			// Positions are multiplied by the Constants scale factors before the sprite is stored,
			// so callers pass unscaled coordinates.
			positionY = (int)(positionY * Constants.HeightScaleFactor);

			AddSprite(text, text, argb, font, positionX, positionY);
			DrawSprite(text);
		}

		/// <summary>
		/// 文字列を表示する
		/// 左上が0,0です
		/// </summary>
		/// <param name="text">描画する文字列.</param>
		/// <param name="argb">描画する文字の色.</param>
		/// <param name="positionX">テクスチャの左上のピクセル位置X(px).</param>
		/// <param name="positionY">テクスチャの左上のピクセル位置Y(px).</param>
		public static void DrawText(string text, uint argb, int positionX, int positionY)
		{
			// Unlike the overload that takes a font, this one passes positions on without the
			// scale factors and uses currentFont.
			AddSprite(text, text, argb, currentFont, positionX, positionY);
			DrawSprite(text);
		}

		/// <summary>
		/// 四角形を描画する
		/// </summary>
		/// <param name="argb">描画する色</param>
		/// <param name="positionX">四角形の左上の位置X(px).</param>
		/// <param name="positionY">四角形の左上の位置Y(px).</param>
		/// <param name="rectW">四角形の幅(px).</param>
		/// <param name="rectH">四角形の高さ(px).</param>
		public static void FillRect(uint argb, int positionX, int positionY, int rectW, int rectH)
		{
			positionX = (int)(positionX * Constants.WidthScaleFactor);
			positionY = (int)(positionY * Constants.HeightScaleFactor);
			rectW = (int)(rectW * Constants.WidthScaleFactor);
			rectH = (int)(rectH * Constants.HeightScaleFactor);
			// The scaled width and height become the scale of the unit square, so a rectW of 10
			// stretches the 0..1 square to 0..10 in x before the scale factor.
			FillVertices(rectVertices, argb, positionX, positionY, rectW, rectH);
		}

		/// <summary>
		/// 円を描画する
		/// </summary>
		/// <param name="argb">描画する色</param>
		/// <param name="positionX">円の中心位置X(px).</param>
		/// <param name="positionY">円の中心位置Y(px).</param>
		/// <param name="radius">円の半径(px).</param>
		public static void FillCircle(uint argb, int positionX, int positionY, int radius)
		{
			positionX = (int)(positionX * Constants.WidthScaleFactor);
			positionY = (int)(positionY * Constants.HeightScaleFactor);
			// The radius uses the width factor for both axes, so the circle stays round even when
			// the two factors differ.
			radius = (int)(radius * Constants.WidthScaleFactor);
			FillVertices(circleVertices, argb, positionX, positionY, radius, radius);
		}
		/// <summary>
		/// 頂点バッファ内の座標に基づいて、塗りつぶしをする.
		/// この関数を直接は使わない.FillRect等を使う.
		/// </summary>
		/// <param name="vertices">描画する頂点バッファ.</param>
		/// <param name="argb">頂点バッファの色</param>
		/// <param name="positionX">描画する位置X</param>
		/// <param name="positionY">描画する位置Y</param>
		/// <param name="scaleX">X方向への拡縮値.</param>
		/// <param name="scaleY">Y方向への拡縮値.</param>
		public static void FillVertices(VertexBuffer vertices, uint argb, float positionX, float positionY, float scaleX, float scaleY)
		{
			Matrix4 t = Matrix4.Translation(new Vector3(positionX, positionY, 0.0f));
			Matrix4 s = Matrix4.Scale(new Vector3(scaleX, scaleY, 1.0f));
			// Scale is applied before translation: the unit shape is sized around the origin and
			// then moved, so the square's (0,0) corner and the circle's centre land on the given
			// position.
			Matrix4 mv = t * s;
			Matrix4 wvp = projectionMatrix * viewMatrix * mv;

			// WVPと色を送る
			colorShaderProgram.SetUniformValue(0, ref wvp);
			// Unpacks ARGB into the RGBA order the shader expects: 0xFF336699 gives r = 0.2, g =
			// 0.4, b = 0.6, a = 1.0.
			Vector4 c = new Vector4(((argb >> 16) & 0xff) / 255.0f, ((argb >> 8) & 0xff) / 255.0f, ((argb >> 0) & 0xff) / 255.0f, ((argb >> 24) & 0xff) / 255.0f);
	        // MaterialColor has no fixed uniform binding, so it is looked up by name on every
	        // call.
	        colorShaderProgram.SetUniformValue(colorShaderProgram.FindUniform("MaterialColor"), ref c);

			// 四角形の描画の準備をする
			graphics.SetShaderProgram(colorShaderProgram);
			// TriangleFan over all the buffer's vertices works for both the square and the circle,
			// since both are convex.
			graphics.SetVertexBuffer(0, vertices);

			// 頂点バッファーに格納されているプリミティブを描く
			graphics.DrawArrays(DrawMode.TriangleFan, 0, vertices.VertexCount);
		}

		//--------------------------------------------------------------------------------
		// DrawTextureメソッドのパーツ
		private static ShaderProgram createSimpleTextureShader()
		{
			// ShaderProgramの作成（失敗したら例外投げる）
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Manifest resource names are case-sensitive and must match the namespace path of the
			// embedded file.
			var resourceName = "Dodge.shaders.Texture.cgx";
			// 指定した名前のリソースが存在するかを確認する．
			// 存在しない，あるいは大文字小文字が異なる場合は例外を投げておく
			if (assembly.GetManifestResourceInfo(resourceName) == null)
			{
				// Checking first gives a clear FileNotFoundException naming the resource, instead
				// of a failure later from a null stream.
				throw new System.IO.FileNotFoundException("File not found.", resourceName);
			}

			// The whole compiled shader is read into memory, because ShaderProgram is built here
			// from a byte array.
			System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName);
			byte[] shaderFileBytes = new byte[stream.Length];
			stream.Read(shaderFileBytes, 0, shaderFileBytes.Length);
			stream.Dispose();
			var shaderFile = new ShaderProgram(shaderFileBytes);

			// Slot 0 is the vertex position and slot 1 the texture coordinate; DrawSprite relies
			// on uniform 0 being WorldViewProj.
			shaderFile.SetAttributeBinding(0, "a_Position");
			shaderFile.SetAttributeBinding(1, "a_TexCoord");
			shaderFile.SetUniformBinding(0, "WorldViewProj");

			return shaderFile;
		}
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		// FillRectメソッドのパーツ
		private static ShaderProgram createSimpleColorShader() {
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Same loading steps as the texture shader, but with only a position attribute,
			// because colour comes from the MaterialColor uniform.
			var resourceName = "Dodge.shaders.Simple.cgx";
			if (assembly.GetManifestResourceInfo(resourceName) == null)
			{
				throw new System.IO.FileNotFoundException("File not found.", resourceName);
			}

			System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName);
			byte[] shaderFileBytes = new byte[stream.Length];
			stream.Read(shaderFileBytes, 0, shaderFileBytes.Length);
			stream.Dispose();
			var shaderFile = new ShaderProgram(shaderFileBytes);

			shaderFile.SetAttributeBinding(0, "a_Position");
			shaderFile.SetUniformBinding(0, "WorldViewProj");

			return shaderFile;
		}
	}
}
