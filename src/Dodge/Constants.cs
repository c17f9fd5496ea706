/*
 * Holds the fixed 1280x720 layout size used for touch mapping, plus two public static scale
 * factors.
 */
namespace Dodge
{
    public class Constants
    {
        public const int WIDTH = 1280;
        public const int HEIGHT = 720;
        public static float WidthScaleFactor;
        public static float HeightScaleFactor;
    }
}
