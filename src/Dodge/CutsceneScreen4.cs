/*
 * The last story screen plays the singing sound over its background. On a touch-down it starts
 * gameplay by creating a GameScreen, then calls the disposal routines for the opening's textures
 * and sounds.
 */
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using sybeDor;
using Sce.PlayStation.Core.Input;



namespace Dodge
{
	public class CutsceneScreen4: Screen
	{
		private float m_fStateTime;
		private SimpleSprite m_pBackground;
		Font m_pFont;
		
		public CutsceneScreen4 (GameFramework pEngine, GraphicsContext pGraphics) : base(pEngine, pGraphics)
		{
			m_pBackground = new SimpleSprite(pGraphics, Assets.cutscene4Background);
			m_pFont = new Font("/Application/resources/font.ttf", 60, FontStyle.Regular );
			
			m_fStateTime = 0;
			
			SoundManager.GetInstance().m_pSoundPlayerSinging.Play();
		}
		
		public override void Update(float fDeltaTime)
		{	
			base.Update(fDeltaTime);
			
			m_fStateTime += fDeltaTime;
			if(m_fStateTime > 0)
				HandleInput();
		}
		
		public void HandleInput()
		{
			foreach(TouchData Touch in Touch.GetData(0))
			{
				if(Touch.Status == TouchStatus.Down)
				{
					// The singing player must be stopped here, before SoundManager.DisposeOpening
					// disposes it and sets the field to null.
					SoundManager.GetInstance().m_pSoundPlayerSinging.Stop();
					
					m_pEngine.ChangeScreen(new GameScreen(m_pEngine, m_pGraphics));
					
					// Dispose of cut scene assets
					Assets.DisposeOpening();
					// DisposeOpening nulls the traffic, thinking, clear-throat and singing
					// players. After that, none of the four cutscene screens can be built again
					// unless SoundManager.Load runs first.
					SoundManager.GetInstance().DisposeOpening();
					break;
				}
			}
		}
		
		public override void Render(float fDeltaTime)
		{
			base.Render(fDeltaTime);
			
			m_pBackground.Render();
			
			if(SoundManager.GetInstance().m_pSoundPlayerSinging.Status == Sce.PlayStation.Core.Audio.SoundStatus.Stopped)
				SampleDraw.DrawText("Tap to continue", 0xFFFFFFFF, m_pFont, 770, 630);
		}
	}
}
