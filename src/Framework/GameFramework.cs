/*
 * The program's start and loop. Run makes the graphics context, sets the scale factors from the
 * screen's size over the game's 1280x720 space, starts SampleDraw and takes the start screen; then
 * each frame it reads the system events, updates and renders the current screen with the seconds
 * since the last frame, and swaps the buffers. Screens move on through ChangeScreen.
 */
using System;
using System.Diagnostics;
using Dodge;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using sybeDor;

namespace Sce.PlayStation.Framework
{
	public class GameFramework : IDisposable
	{
		private GraphicsContext m_pGraphics;
		private Screen m_pScreen;

		public void Run(string[] args)
		{
			Initialize();
			Stopwatch pFrameTimer = Stopwatch.StartNew();
			while (true)
			{
				float fDeltaTime = (float)pFrameTimer.Elapsed.TotalSeconds;
				pFrameTimer.Restart();
				Frame(fDeltaTime);
			}
		}

		public void Initialize()
		{
			m_pGraphics = new GraphicsContext();
			Constants.WidthScaleFactor = (float)m_pGraphics.Screen.Rectangle.Width / Constants.WIDTH;
			Constants.HeightScaleFactor = (float)m_pGraphics.Screen.Rectangle.Height / Constants.HEIGHT;
			SampleDraw.Init(m_pGraphics);
			m_pScreen = BadOperatunity.GetStartScreen(this, m_pGraphics);
		}

		// The screen is read again for Render, so a screen that Update has just changed to is
		// the one drawn.
		public void Frame(float fDeltaTime)
		{
			SystemEvents.CheckEvents();
			m_pScreen.Update(fDeltaTime);
			m_pScreen.Render(fDeltaTime);
			m_pGraphics.SwapBuffers();
		}

		public void Update()
		{
			SampleDraw.Update();
		}

		public void Render()
		{
			m_pGraphics.Clear();
		}

		public void ChangeScreen(Screen pScreen)
		{
			m_pScreen = pScreen;
		}

		public void Dispose()
		{
			SampleDraw.Term();
			m_pGraphics.Dispose();
		}
	}
}
