/*
 * This credits screen draws a fixed background and a column of credit lines in a 40-point font.
 * Any touch-down replaces it with a new ResultsScreen built with 0 as its last argument.
 */
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using sybeDor;
using Sce.PlayStation.Core.Input;



namespace Dodge
{
	public class MoreInfoScreen: Screen
	{
		SimpleSprite m_pBackground;
		Font m_pFont;
		
		public MoreInfoScreen (GameFramework pEngine, GraphicsContext pGraphics) : base(pEngine, pGraphics)
		{
			m_pBackground = new SimpleSprite(pGraphics, Assets.operaBackgroundTexture);
			m_pFont = new Font("/Application/resources/font.ttf", 40, FontStyle.Regular );
		}
		
		/// <summary>
		/// Unlike the cutscene screens there is no timer here, so a touch reported in the very
		/// first update already leaves this screen.
		/// </summary>
		public override void Update(float fDeltaTime)
		{	
			base.Update(fDeltaTime);
			
			// Handle Input
			HandleInput();
		}
		
		public void HandleInput()
		{
			foreach(TouchData Touch in Touch.GetData(0))
			{
				if(Touch.Status == TouchStatus.Down)
				{
					// A fresh ResultsScreen is constructed each time, and the loop stops at the
					// first touch-down so only one is created per frame.
					m_pEngine.ChangeScreen(new ResultsScreen(m_pEngine, m_pGraphics, 0));
					break;
				}
			}
		}
		
		public override void Render(float fDeltaTime)
		{
			base.Render(fDeltaTime);
			
			// Render background
			m_pBackground.Render();
			
			// Text
			SampleDraw.DrawText("Developed by Sam Rivers", 0xFFFFFFFF, m_pFont, 400, 50);
			// Positions are absolute screen pixels, set by hand per line. Rows within a group step
			// down by 50 pixels, with a wider gap before the next group.
			SampleDraw.DrawText("Twitter: @example_dev", 0xFFFFFFFF, m_pFont, 435, 100);
			
			SampleDraw.DrawText("Music :", 0xFFFFFFFF, m_pFont, 525, 200);
			// The music credits are left-aligned at x 150, one track per 50-pixel row from y 250
			// to y 500.
			SampleDraw.DrawText("Batty McFaddin, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 250);
			SampleDraw.DrawText("Brightly Fancy, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 300);
			SampleDraw.DrawText("Call to Adventure, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 350);
			SampleDraw.DrawText("Fun in a Bottle, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 400);
			SampleDraw.DrawText("Sidewalk Shade, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 450);
			SampleDraw.DrawText("The Builder, Kevin MacLeod (incompetech.com)", 0xFFFFFFFF, m_pFont, 150, 500);
			
			SampleDraw.DrawText("Thanks for playing", 0xFFFFFFFF, m_pFont, 400, 600);
			
			// The prompt sits at the bottom, but the whole screen accepts the tap, not just this
			// text.
			SampleDraw.DrawText("Tap to go back", 0xFFFFFFFF, m_pFont, 430, 650);
		}
	}
}
