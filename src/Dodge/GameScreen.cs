/*
 * Runs the main play loop. Each frame it reads touches into the player, advances the player and
 * level, adds survival points, and then checks the player's bounds against hazards and coins.
 * Score grows by ten times the elapsed delta, plus a fixed bonus for each coin touched. A hazard
 * hit plays a sound and costs a life, and once the player is dead the truncated score is handed to
 * a results screen. Rendering draws the background, then the player and level, then the score text
 * on top.
 */
using System.Collections.Generic;
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core;

namespace Dodge
{
    public class GameScreen : Screen
    {
        private float m_fStateTime;
        /// <summary>
        /// Bonus added to the running score on each frame in which the level reports a coin
        /// collision.
        /// </summary>
        private static int COIN_COLLECT = 50;
        private sybeDor.SimpleSprite m_pBackground;

        private sybeDor.Player m_pPlayer;
        private sybeDor.Level m_pLevel;
        private sybeDor.DisplayableObject[] m_pDisplayableObjects;
        private float m_fScore;
        private Sce.PlayStation.Core.Imaging.Font m_pFont;


        public GameScreen(GameFramework pEngine, GraphicsContext pGraphics) : 
            base(pEngine, pGraphics)
        {
            m_fStateTime = 0.0f;
            m_pBackground = new sybeDor.SimpleSprite(pGraphics, sybeDor.Assets.operaBackgroundTexture);

            m_pPlayer = new sybeDor.Player(m_pEngine, m_pGraphics);
            m_pLevel = new sybeDor.Level(m_pEngine, m_pGraphics);
            // Array order sets both update and draw order: the player is updated and drawn before
            // the level, so level objects appear over the player.
            m_pDisplayableObjects = new sybeDor.DisplayableObject[2];
            m_pDisplayableObjects[0] = m_pPlayer;
            m_pDisplayableObjects[1] = m_pLevel;
            m_pFont = new Sce.PlayStation.Core.Imaging.Font("/Application/resources/font.ttf", 60, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            SoundManager.GetInstance().ChangeState(SoundManager.State.GAME_PLAY);
        }


        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            m_fStateTime += fDeltaTime;
            // Fractions accumulate: a delta of 0.016 adds 0.16 points, and the fraction is only
            // dropped when the score is shown or passed on.
            m_fScore += fDeltaTime * 10;
            HandleInput();
            for (int i = 0; i < m_pDisplayableObjects.Length; ++i)
            {
                m_pDisplayableObjects[i].Update(fDeltaTime);
            }
            // Stored after both updates, so the level's own update on the next frame uses the
            // player's bounds from this frame.
            m_pLevel.UpdatePlayerLocation(m_pPlayer.bounds);

            if (m_pLevel.CheckForCollision(m_pPlayer.bounds))
            {
                SoundManager.GetInstance().PlaySplat();
                m_pPlayer.LoseLife();
                if (m_pPlayer.IsDead())
                {
                    // Update keeps running after the screen change is requested, so the coin check
                    // below still runs this frame. The cast truncates, so 123.9 becomes 123.
                    m_pEngine.ChangeScreen(new ResultsScreen(m_pEngine, m_pGraphics, (int)m_fScore));
                }
            }
            if (m_pLevel.CheckForCoinCollision(m_pPlayer.bounds))
            {
                m_fScore += COIN_COLLECT;
                SoundManager.GetInstance().m_pSoundPlayerCoin.Play();
            }
        }

        private void HandleInput()
        {
            List<TouchData> touchData = Touch.GetData(0);
            foreach (TouchData data in touchData)
            {
                m_pPlayer.HandleTouch(data);
            }
        }

        public override void Render(float fDeltaTime)
        {
            base.Render(fDeltaTime);
            m_pBackground.Render();

            for (int i = 0; i < m_pDisplayableObjects.Length; ++i)
            {
                m_pDisplayableObjects[i].Draw(fDeltaTime);
            }
            RenderText();
        }

        public void RenderText()
        {
            // The "0" format rounds for display, so 12.6 shows as 13 even though the results
            // screen would receive 12.
            sybeDor.SampleDraw.DrawText("Score: " + m_fScore.ToString("0"), 0xffffffff, m_pFont, 0, 0);
        }
    }
}
