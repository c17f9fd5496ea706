/*
 * Controls when tomatoes are thrown using the stateTime counter it inherits. Adding a tomato costs
 * WAIT_BETWEEN_OBJECTS, and IsOkToAdd allows the next one only while the counter is above that
 * amount. A hit in CheckForCollisions adds ADD_ANOTHER_SOON, so the next throw comes sooner.
 */
using System;
using Sce.PlayStation.Core; 					// for Vector2
using Sce.PlayStation.Core.Graphics;			// for GraphicsContext
using Sce.PlayStation.Framework;


namespace sybeDor
{
	public class TomatoContainer : ProjectileContainer
	{
		private const int WAIT_BETWEEN_OBJECTS = 10;
		private const int ADD_ANOTHER_SOON = 5;

		public TomatoContainer (GameFramework engine, GraphicsContext graphics) : base(engine, graphics)
		{
			//Initialize at random so that the 
			//tomatoes aren't all at the same spot
			Random rnd = new Random ();
			// Next(4) returns 0 to 3, so containers start with stateTime from 3 to 6 and fall out
			// of step with each other.
			stateTime = rnd.Next (4) + 3;
		}
		public void AddProjectile(Projectile proj) 
		{
			stateTime -= WAIT_BETWEEN_OBJECTS;
			base.AddProjectile (proj);
		}
		public bool IsOkToAdd() {
			// Strict: at exactly 10 no tomato may be added.
			if (stateTime > WAIT_BETWEEN_OBJECTS)
				return true;
			else
				return false;
		}

		public override bool CheckForCollisions(Shape shape) {
			bool returnVal = base.CheckForCollisions (shape);
			if (returnVal)
				stateTime += ADD_ANOTHER_SOON;
			return returnVal;
		}


	}
}
