/*
 * Tests whether two game shapes overlap, choosing a test from the runtime types of the shapes.
 * Rectangle against rectangle uses edge comparisons. Any mix of circle and rectangle uses the
 * point of the rectangle nearest the circle's centre. A circle against a circle throws.
 */
using System;


namespace sybeDor
{
	public class CollisionChecker
	{
		

		public CollisionChecker ()
		{

		}
		public static bool CheckForCollision(Shape s1, Shape s2) { 
			// Order does not matter for mixed pairs: both branches call CheckForCollisionCR with
			// the circle first.
			if (s1 is Rectangle) {
				Rectangle r1 = s1 as Rectangle;
				if (s2 is Rectangle)
					return CheckForCollisionRR (r1, s2 as Rectangle);
				else
					return CheckForCollisionCR (s2 as Circle, r1);
			} else { //s1 is a circle
				Circle circ1 = s1 as Circle;
				if (s2 is Rectangle)
					return CheckForCollisionCR (circ1, s2 as Rectangle);
				else
					throw new System.Exception ("Circle circle collision not implemented");
			}
		}
		/// <summary>
		/// Clamps the centre into the rectangle to find the nearest point, then compares squared
		/// distances to avoid a square root; if the centre is inside, the distance is 0 and any
		/// positive radius hits.
		/// </summary>
		public static bool CheckForCollisionCR (Circle c, Rectangle r) {
			double tmpX = c.Center.X;
			double tmpY = c.Center.Y;

			// Look for the closest corner of the rectangle, 
			// along both x and y
			if (c.Center.X < r.GetTopLeftX()) {
				tmpX = r.GetTopLeftX ();
			} else if (c.Center.X > (r.GetTopLeftX () + r.GetWidth())) {
				tmpX = r.GetTopLeftX () + r.GetWidth();
			}
			if (c.Center.Y < r.GetTopLeftY()) {
				tmpY = r.GetTopLeftY ();
			} else if (c.Center.Y > (r.GetTopLeftY () + r.GetHeight())) {
				tmpY = r.GetTopLeftY () + r.GetHeight();
			}
			double dist = ((c.Center.X - tmpX)*(c.Center.X - tmpX) + (c.Center.Y - tmpY)*(c.Center.Y - tmpY));
			// Strict, so touching does not count: a circle at (0,0) with radius 5 against a
			// top-left of (3,4) gives 9 + 16 = 25, which is not less than 25.
			if (dist < c.Radius * c.Radius)
				return true;
			else
				return false;
		}
		public static bool CheckForCollisionRR(Rectangle r1, Rectangle r2) {
			// Strict on every edge, so rectangles that only share an edge do not collide: r1 at x
			// 0 with width 10 against r2 at x 10 fails on 10 > 10.
			if (r1.GetTopLeftX() < r2.GetTopLeftX() + r2.GetWidth() && 	// r1.x < r2.x + r2.width &&
				r1.GetTopLeftX() + r1.GetWidth() > r2.GetTopLeftX() && 	// r1.x + r1.width > r2.x &&
				r1.GetTopLeftY() < r2.GetTopLeftY() + r2.GetHeight() && // r1.y < r2.y + r2.height &&
				r1.GetTopLeftY() + r1.GetHeight() > r2.GetTopLeftY()) 	// r1.y + r1.height > r2.y)
			{
				return true;
			} else
				return false;
		}
		public static bool PointInRectangle(Rectangle pRect, float fX, float fY)
		{
			//Is the x point inside the rectangle's bounds?
			//Is the y point inside the rectangel's bounds?
			return pRect.GetTopLeftX() <= fX && (pRect.GetTopLeftX() + pRect.GetWidth() ) >= fX && pRect.GetTopLeftY() <= fY && (pRect.GetTopLeftY() + pRect.GetHeight() ) >= fY;
		}

	}
}
