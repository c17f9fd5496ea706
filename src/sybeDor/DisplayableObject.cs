/*
 * Base for drawable game objects: subclasses supply per-frame Update and Draw, and carry a sprite,
 * a state value and a collision rectangle.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Framework;

namespace sybeDor
{
	public abstract class DisplayableObject
	{
		protected Texture2D texture;
		protected SimpleSprite sprite;
		public int state;
		public Rectangle bounds;
		
		public abstract void Draw(double deltaTime);
		public abstract void Update(double deltaTime);
	}
}
