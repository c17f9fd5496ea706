/*
 * A position in the game's 1280x720 space, kept as a class so that it can be passed as null.
 */
namespace sybeDor
{
	public class Point
	{
		public float X;
		public float Y;

		public Point() {}
		public Point(float x, float y)
		{
			X = x;
			Y = y;
		}
	}
}
