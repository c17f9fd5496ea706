/*
 * Base for incoming projectiles: each one updates and draws itself, tests for collision against a
 * shape, receives the player's rectangle and reports when it is finished.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace sybeDor
{
	public abstract class Projectile : DisplayableObject
	{
		protected bool dead = false;
		
		public abstract override void Update(double deltaTime);
		public abstract override void Draw(double deltaTime);
		
		public abstract bool CheckCollision(Shape shape);
		public abstract void UpdatePlayerLocation(Rectangle player);
		public abstract bool IsDead();
	}
}
