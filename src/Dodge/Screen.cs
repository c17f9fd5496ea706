/*
 * Base for every screen: it keeps the engine and graphics context for subclasses. Update ticks the
 * engine and the sound manager, and Render lets the engine render. Each shown subclass calls these
 * first.
 */
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;

namespace Dodge
{
    public class Screen
    {
        protected GameFramework m_pEngine;
        protected GraphicsContext m_pGraphics;

        public Screen(GameFramework pEngine, GraphicsContext pGraphics)
        {
            m_pEngine = pEngine;
            m_pGraphics = pGraphics;
        }

        public virtual void Update(float fDeltaTime)
        {
            m_pEngine.Update();
            SoundManager.GetInstance().Update();
        }

        public virtual void Render(float fDeltaTime)
        {
            m_pEngine.Render();
        }
    }
}
