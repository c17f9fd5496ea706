/*
 * Ends a round by recording the score, saving it, and showing a scoreboard with three tabs beside
 * the round's score and a lose sprite. The constructor does all file work once, adding the round
 * score and saving before the scoreboard is filled, so the lists it reads have already been given
 * this round's score. Each frame, touches are converted to layout pixels and tested against two
 * fixed hit boxes: "Play Again!" starts a new game screen, and "About" opens an info screen. The
 * same touch list is then passed to the scoreboard and tabs.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;

namespace Dodge
{
    public class ResultsScreen : Screen
    {
        private sybeDor.SimpleSprite m_pBackground;
        private ScoreBoard m_pScoreboard;
        private TabSet m_pTabSet;
        private int m_iRoundScore;
        private Sce.PlayStation.Core.Imaging.Font m_pSmallFont;
        private Sce.PlayStation.Core.Imaging.Font m_pLargeFont;

        private sybeDor.Rectangle m_pPlayAgainBounds;
        private sybeDor.Rectangle m_pMoreInfoBounds;
        private sybeDor.SimpleSprite m_pPlayerLose;

        public ResultsScreen(GameFramework pEngine, GraphicsContext pGraphics, int iRoundScore)
            : base(pEngine, pGraphics)
        {
            m_iRoundScore = iRoundScore;
            
            m_pBackground = new sybeDor.SimpleSprite(pGraphics, sybeDor.Assets.operaBackgroundTexture);
            m_pScoreboard = new ScoreBoard(pGraphics, new sybeDor.Point(50.0f, 50.0f), 660.0f, 618.0f);
            List<string> panelTitles = new List<string>();
            panelTitles.Add("All Time");
            panelTitles.Add("Daily");
            panelTitles.Add("Friends");
            m_pTabSet = new TabSet(pGraphics, new sybeDor.Point(50.0f, 50.0f), panelTitles);
            m_pSmallFont = new Sce.PlayStation.Core.Imaging.Font("/Application/resources/font.ttf", 30, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
            m_pLargeFont = new Sce.PlayStation.Core.Imaging.Font("/Application/resources/font.ttf", 80, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
            SoundManager.GetInstance().ChangeState(SoundManager.State.GAME_MENU);

            // Covers the "Play Again!" text drawn at 780,550: a 450 by 120 box starting at
            // 770,550.
            m_pPlayAgainBounds = new sybeDor.Rectangle(770.0f, 550.0f, 450.0, 120.0);
            // Hit box for the "About" label drawn at 1150,10 in the top-right corner.
            m_pMoreInfoBounds = new sybeDor.Rectangle(1150.0f, 0.0f, 100.0, 50.0);
            m_pPlayerLose = new sybeDor.SimpleSprite(pGraphics, sybeDor.Assets.playerLoseTexture);
            m_pPlayerLose.Position.X = 800.0f;
            m_pPlayerLose.Position.Y = 175f;
            // Save runs right after the add, so the new score is written even if the player leaves
            // at once.
            HighscoreIO.AddHighScores(iRoundScore);
            HighscoreIO.Save();
            m_pScoreboard.UpdateScores(HighscoreIO.m_pHighscores, HighscoreIO.m_pHighscoresDateTime, "Highscores");
        }
        public override void Update(float fDeltaTime)
        {
            base.Update(fDeltaTime);
            HandleInput();
            m_pScoreboard.Update(fDeltaTime);
        }

        public void HandleInput()
        {
            List<TouchData> touchData = Touch.GetData(0);
            foreach (TouchData data in touchData)
            {
                if (data.Status == TouchStatus.Down)
                {
                    // Maps a touch coordinate centred on zero to layout pixels: X = 0.1 gives (0.5
                    // + 0.1) * 1280 = 768, and X = -0.5 gives 0.
                    int iX = (int)((0.5 + data.X) * Constants.WIDTH);
                    int iY = (int)((0.5 + data.Y) * Constants.HEIGHT);

                    if (sybeDor.CollisionChecker.PointInRectangle(m_pPlayAgainBounds, iX, iY))
                    {
                        m_pEngine.ChangeScreen(new GameScreen(m_pEngine, m_pGraphics));
                        // Break stops checking further touches once a screen change is requested,
                        // but the scoreboard and tabs below still receive this frame's touches.
                        break;
                    }
                    if (sybeDor.CollisionChecker.PointInRectangle(m_pMoreInfoBounds, iX, iY))
                    {
                        m_pEngine.ChangeScreen(new MoreInfoScreen(m_pEngine, m_pGraphics));
                        break;
                    }
                }
            }
            m_pScoreboard.HandleInput(touchData);
            m_pTabSet.HandleInput(touchData);
        }

        public override void Render(float fDeltaTime)
        {
            base.Render(fDeltaTime);
            m_pBackground.Render();
            // Blending is enabled after the background, so the alpha of the scoreboard, tabs, text
            // and sprite mixes with what lies beneath.
            m_pGraphics.Enable(EnableMode.Blend);
            m_pGraphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);
            m_pScoreboard.Draw(fDeltaTime);
            m_pTabSet.Draw(fDeltaTime);
            sybeDor.SampleDraw.DrawText("Play Again!", 0xffffffff, m_pLargeFont, 780, 550);
            // Shifts the text left by 25 pixels per digit: for 1234, floor(log10) + 1 = 4 digits,
            // giving x = 800. Max maps 0 to 1, so a score of 0 counts as one digit and gives x =
            // 875.
            sybeDor.SampleDraw.DrawText("Score:" + m_iRoundScore, 0xffffffff, m_pLargeFont, (int)(900 - Math.Floor(Math.Log10(Math.Max(m_iRoundScore, 1)) + 1) * 25.0), 75);
            sybeDor.SampleDraw.DrawText("About", 0xffffffff, m_pSmallFont, 1150, 10);
            m_pPlayerLose.Render();
        }
    }
}
