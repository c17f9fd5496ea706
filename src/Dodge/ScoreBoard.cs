/*
 * A scrollable high-score panel. The caller passes a -1-terminated score array and matching date
 * strings through UpdateScores, feeds touches to HandleInput to drag the list vertically, and
 * calls Draw to render a background, a title and two columns of visible entries. Scrolling is
 * stored as a pixel offset clamped between a non-positive limit, computed from the entry count,
 * and zero.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using sybeDor;

namespace Dodge
{
	public class ScoreBoard : DisplayableObject
	{
		static int MAX_SCORES = 100;
		/// <summary>
		/// Horizontal distance from the score column to the date column.
		/// </summary>
		static int GAP_BETWEEN_ENTRIES_X = 275;
		/// <summary>
		/// Row height; it is also used as top margin and padding in the scroll and visibility
		/// limits.
		/// </summary>
		static int GAP_BETWEEN_ENTRIES_Y = 65;
		static int TEXT_OFFSET_X = 50;
		static int TEXT_OFFSET_Y = 50;
		
		int[] m_pHighscores;
		string[] m_pDateTimes;
		string m_strScoreboardName;
		Font m_pFont;
		Point m_pPosition;
		float m_fWidth, m_fHeight;
		Rectangle m_pHighScoreBounds;
		bool m_bScrollingHighscores;
		/// <summary>
		/// Vertical offset added to every row: 0 shows the top entry, and negative values move rows
		/// up.
		/// </summary>
		float m_fScrollPosition;
		float m_fLastTouchY;
		/// <summary>
		/// The most negative scroll offset allowed; it is never above 0.
		/// </summary>
		int m_iUpperScrollLimit;
		SimpleSprite m_pScoreboardBackground;
		int m_iScoresToDraw;
		bool m_bConnected;
		
		public ScoreBoard (GraphicsContext pGraphics, Point pPosition, float fWidth, float fHeight)
		{
			m_strScoreboardName = "All Time";
			
			m_pPosition = pPosition;
			m_fWidth = fWidth;
			m_fHeight = fHeight;
			
			m_bScrollingHighscores = false;
			m_fScrollPosition = 0.0f;
			m_fLastTouchY = 0.0f;
			m_iUpperScrollLimit = 0;
			
			m_pFont = new Font("/Application/resources/font.ttf", 30, FontStyle.Regular );
			
			m_pHighScoreBounds = new Rectangle(pPosition.X, pPosition.Y, m_fWidth, m_fHeight);
			
			m_pScoreboardBackground = new SimpleSprite(pGraphics, Assets.scoreboardBackground);
			m_pScoreboardBackground.Position.X = pPosition.X;
			m_pScoreboardBackground.Position.Y = pPosition.Y;
			
			m_bConnected = true;
			// Starting at zero lets Draw return before touching the still-null arrays if
			// UpdateScores has not yet been called.
			m_iScoresToDraw = 0;
		}
		
		// Updates the score array
		public void UpdateScores(int[] pScores, string[] pDateTimes, string strScoreboardName)
		{
			// The arrays are kept by reference, not copied, so later writes to the caller's arrays
			// appear on the next Draw.
			m_pHighscores = pScores;
			m_pDateTimes = pDateTimes;
			
			// Find how many scorees to draw by their index
			m_iScoresToDraw = 0;
			// pScores must contain a -1; the count is the number of entries before it.
			while(m_pHighscores[m_iScoresToDraw] != -1) 
			{
				m_iScoresToDraw++;
			}
			
			// Reset scrolling
			m_fScrollPosition = 0.0f;
			// With m_fHeight 500, 10 scores give -(65*11 - 500 + 65) = -280, allowing 280 pixels
			// of upward scroll. 3 scores give +175, which the next line clamps to 0, so the list
			// cannot scroll.
			m_iUpperScrollLimit = -(int)(GAP_BETWEEN_ENTRIES_Y * (m_iScoresToDraw + 1) - m_fHeight + GAP_BETWEEN_ENTRIES_Y);
			if(m_iUpperScrollLimit > 0) m_iUpperScrollLimit = 0;
			
			// Set scoreboard name
			m_strScoreboardName = strScoreboardName;
		}
		
		public string GetScoreboardName()
		{
			return m_strScoreboardName;
		}
		
		public override void Update(double fDeltaTime)
		{
			// Update anything?
		}
		
		public void HandleInput(List<TouchData> pTouchPoints)
		{
			foreach(TouchData pTouch in pTouchPoints)
			{
				// Convert touch status to real world coordinates
				int iScreenX = (int)((0.5f + pTouch.X) * SampleDraw.s_iScreenWidth);
				// Adding 0.5 before scaling turns touch coordinates into pixels; a touch value of
				// 0 maps to half the screen width or height.
				int iScreenY = (int)((0.5f + pTouch.Y) * SampleDraw.s_iScreenHeight);
				
				if(pTouch.Status == TouchStatus.Down)
				{
					if(CollisionChecker.PointInRectangle(m_pHighScoreBounds, iScreenX, iScreenY))
					{
						// A drag starts only from a touch-down inside the panel, while a release
						// anywhere ends it.
						m_bScrollingHighscores = true;
						m_fLastTouchY = iScreenY;
					}
				}
				else if(pTouch.Status == TouchStatus.Up)
				{
					m_bScrollingHighscores = false;
					m_fLastTouchY = iScreenY;
				}
				else if(m_bScrollingHighscores && pTouch.Status == TouchStatus.Move)
				{
					// Each move event adds the finger's vertical travel since the last event, then
					// the result is clamped to the range from m_iUpperScrollLimit to 0.
					m_fScrollPosition += iScreenY - m_fLastTouchY;
					
					if(m_fScrollPosition < m_iUpperScrollLimit)
						m_fScrollPosition = m_iUpperScrollLimit;
					else if(m_fScrollPosition > 0.0f)
						m_fScrollPosition = 0.0f;
					
					m_fLastTouchY = iScreenY;
				}
			}
		}
		
		public void SetConnected(bool bConnected)
		{
			m_bConnected = bConnected;
		}
		
		public override void Draw(double fDeltaTime)
		{
			// Render the background
			m_pScoreboardBackground.Render();
			
			// Draw the current scoreboard's name
			SampleDraw.DrawText(m_strScoreboardName, 0xFFFFFFFF, m_pFont, (int)m_pPosition.X + TEXT_OFFSET_X, (int)m_pPosition.Y + TEXT_OFFSET_Y);
			
			if(m_iScoresToDraw <= 0) return;
			
			// Loop through and draw hs and datetime in separate columns
			for(int i = 0; m_pHighscores[i] != -1; i++)
			{
				// Each row sits one gap below the previous; unscrolled, entry 0 is at 65 and entry
				// 5 at 390. Rows whose top would be above 0, or below m_fHeight - 115, are
				// skipped. With height 500 that cutoff is 385, so the sixth row stays hidden until
				// the list is dragged up.
				int offset_y = (int)((i + 1) * GAP_BETWEEN_ENTRIES_Y + m_fScrollPosition);
				
				// Don't draw if not visible
				if(offset_y - GAP_BETWEEN_ENTRIES_Y < 0 || offset_y > m_fHeight - GAP_BETWEEN_ENTRIES_Y - TEXT_OFFSET_Y)
					continue;
				
				// Draw highscore number and highscore
				SampleDraw.DrawText((i + 1) + ". " + m_pHighscores[i].ToString(), 0xFFFFFFFF, m_pFont, TEXT_OFFSET_X + (int)m_pPosition.X, offset_y + (int)m_pPosition.Y + TEXT_OFFSET_Y);
				
				// Draw datetime
				SampleDraw.DrawText(m_pDateTimes[i], 0xFFFFFFFF, m_pFont, TEXT_OFFSET_X + (int)m_pPosition.X + GAP_BETWEEN_ENTRIES_X, offset_y + (int)m_pPosition.Y + TEXT_OFFSET_Y);
			}
		}
	}
}
