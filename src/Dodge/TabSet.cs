using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using sybeDor;

namespace Dodge
{
	public class TabSet : DisplayableObject
	{
		static int TAB_WIDTH = 200;
		static int TAB_HEIGHT = 87;
		static int TEXT_Y_OFFSET = 20;
		
		List<SimpleSprite> m_pTabs;
		List<Rectangle> m_pTabBounds;
		List<string> m_pTabNames;
		Font m_pFont;
		int m_iSelectedTab;
		bool m_bEnabled;   // After a change or sort or something
		
		public TabSet (GraphicsContext pGraphics, Point pPosition, List<string> pTabNames)
		{
			m_pTabs = new List<SimpleSprite>();
			m_pTabBounds = new List<Rectangle>();
			m_pTabNames = pTabNames;
			m_pFont = new Font("/Application/resources/font.ttf", 30, FontStyle.Regular );
			m_bEnabled = true;
			
			for(int i = 0; i < pTabNames.Count; i++)
			{
				SimpleSprite pSprite = new SimpleSprite(pGraphics, Assets.tabTexture);
				
				// Set the position of the tab on the tab set
				pSprite.Position.X = pPosition.X + i * TAB_WIDTH;
				pSprite.Position.Y = pPosition.Y;
				
				// Shrink it to 1/2 of it's width
				pSprite.Scale.X = 0.5f;
				
				// Add to our drawables
				m_pTabs.Add(pSprite);
				
				// Create it's clickable bounds
				m_pTabBounds.Add(new Rectangle(pSprite.Position.X, pSprite.Position.Y, TAB_WIDTH, TAB_HEIGHT));
			}
			
			SelectTab(0);
		}
		
		// Sets the texture coordinates of the selected tab
		private void SelectTab(int iTabIndex)
		{
			for(int i = 0; i < m_pTabs.Count; i++)
			{
				if(i == iTabIndex)
				{
					// Highlighted button
					m_pTabs[i].SetTextureCoord(Assets.tabTexture.Width / 2, 0.0f, 
					                           Assets.tabTexture.Width, Assets.tabTexture.Height);
				}
				else
				{
					// Normal button
					m_pTabs[i].SetTextureCoord(0.0f, 0.0f, Assets.tabTexture.Width / 2,
					                           Assets.tabTexture.Height);
				}
			}
			
			m_iSelectedTab = iTabIndex;
		}
		
		public override void Update(double fDeltaTime)
		{
			
		}
		
		public void HandleInput(List<TouchData> pTouchPoints)
		{
			if(!m_bEnabled) return;
			foreach(TouchData pTouch in pTouchPoints)
			{
				// Convert touch status to real world coordinates
				int iScreenX = (int)((0.5f + pTouch.X) * SampleDraw.s_iScreenWidth);
				int iScreenY = (int)((0.5f + pTouch.Y) * SampleDraw.s_iScreenHeight);
	
				if(pTouch.Status != TouchStatus.Down) continue;
				
				// Find the tab that was pressed and selete that one
				for(int i = 0; i < m_pTabBounds.Count; i++)
				{
					if(CollisionChecker.PointInRectangle(m_pTabBounds[i], iScreenX, iScreenY))
					{
						SelectTab(i);
						return;
					}
				}
			}
		}
		
		public override void Draw(double fDeltaTime)
		{
			// Loop throught all tabs and draw
			for(int i = 0; i < m_pTabs.Count; i++)
			{
				m_pTabs[i].Render();
				
				// Center the text
				int center = (int)(m_pTabs[i].Position.X + (TAB_WIDTH / 2) - (m_pTabNames[i].Length * 6));
				SampleDraw.DrawText(m_pTabNames[i], 0xFFFFFFFF, m_pFont, center, (int)m_pTabs[i].Position.Y + TEXT_Y_OFFSET);
			}
		}
		
		public String GetSelectedTab()
		{
			return m_pTabNames[m_iSelectedTab];
		}
		
		public void SetEnabled(bool bEnabled)
		{
			m_bEnabled = bEnabled;
		}
	}
}
