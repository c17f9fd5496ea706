/*
 * Shows a splash background while loading, then waits for a tap to start the first cutscene. The
 * constructor preloads assets only if they are not yet loaded, and reads saved high scores. Once
 * state time passes one second, Update loads the full assets and sounds a single time. After three
 * seconds it accepts touches, and a separate tween clock starts so the "Tap to play!" text slides
 * down from y 0 to y 450 over one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace Dodge
{
    public class SplashScreen : Screen
    {
        private float m_fStateTime;
        private ScreenStates m_eScreenState;
        private sybeDor.SimpleSprite m_pBackground;
        private Sce.PlayStation.Core.Imaging.Font m_pFont;
        private float m_fTweenStateTime;
        private bool m_bRenderedOnce;
        private bool m_bAssetsLoaded;

        private enum ScreenStates
        {
            STATE_SPLASH,
            STATE_TAP
        }

        /// <summary>
        /// Vertical start and end of the prompt text and the tween length; the tween clock is
        /// compared against the length.
        /// </summary>
        private int m_iTextStartPos = 0;
        private int m_iTextEndPos = 450;
        private float m_fTimeToTween = 1.0f;

        public SplashScreen(GameFramework pEngine, GraphicsContext pGraphics)
            : base(pEngine, pGraphics)
        {
            // Preload runs only when assets are not yet loaded, so the splash background texture
            // exists before the sprite below is built.
            if (!sybeDor.Assets.IsLoaded())
            {
                sybeDor.Assets.Preload();
            }
            m_fStateTime = 0.0f;
            m_eScreenState = ScreenStates.STATE_SPLASH;
            m_pBackground = new sybeDor.SimpleSprite(pGraphics, sybeDor.Assets.menuBackgroundTexture);
            m_pFont = new Sce.PlayStation.Core.Imaging.Font("/Application/resources/font.ttf", 60, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            m_fTweenStateTime = 0.0f;
            m_bRenderedOnce = false;
            m_bAssetsLoaded = false;
            HighscoreIO.Load();
        }


        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            m_fStateTime += fDeltaTime;
            // m_bAssetsLoaded keeps the load from repeating on later frames, and the IsLoaded
            // check skips it, including the sound state change, when assets already report loaded.
            if (m_fStateTime > 1.0f && !m_bAssetsLoaded && !sybeDor.Assets.IsLoaded())
            {
                sybeDor.Assets.Load();
                SoundManager.GetInstance().Load();
                SoundManager.GetInstance().ChangeState(SoundManager.State.GAME_SPLASH);
                m_bAssetsLoaded = true;
            }

            // Input is read before the state switches, so a tap on the first frame after three
            // seconds already starts the cutscene.
            if (m_fStateTime > 3.0f)
            {
                HandleInput();
                m_eScreenState = ScreenStates.STATE_TAP;
                m_fTweenStateTime += fDeltaTime;
            }
        }


        public void HandleInput()
        {
            List<TouchData> touchData = Touch.GetData(0);
            foreach (TouchData data in touchData)
            {
                if (data.Status == TouchStatus.Down)
                {
                    // Break ensures that several simultaneous touch-downs request only one
                    // cutscene screen.
                    m_pEngine.ChangeScreen(new CutsceneScreen1(m_pEngine, m_pGraphics));
                    break;
                }
            }
        }

        public override void Render(float fDeltaTime)
        {
            base.Render(fDeltaTime);
            
            m_pBackground.Render();

            int iDelta = m_iTextEndPos - m_iTextStartPos;
            // Tween time 0.5 gives 450 * 0.5 + 0 = 225. Math.Min holds the text at 450 once the
            // tween time reaches 1.
            float fTimeInPercent = Math.Min(m_fTweenStateTime / m_fTimeToTween, 1.0f);
            int iCurrentPos = (int)(iDelta * fTimeInPercent + m_iTextStartPos);
            if (m_fStateTime < 3.0f)
            {
                sybeDor.SampleDraw.DrawText("Loading...", 0xffffffff, m_pFont, 730, 450);
            }
            else
            {
                sybeDor.SampleDraw.DrawText("Tap to play!", 0xffffffff, m_pFont, 680, iCurrentPos);
            }

            m_bRenderedOnce = true;
        }
    }
}
