/*
 * Supplies the game's first screen: a new splash screen bound to the given engine and graphics
 * context.
 */
using Sce.PlayStation.Framework;
using Sce.PlayStation.Core.Graphics;

namespace Dodge
{
    public class BadOperatunity
    {
        public static Screen GetStartScreen(GameFramework pEngine, GraphicsContext pGraphics)
        {

            return new SplashScreen(pEngine, pGraphics);
        }
    }
}
