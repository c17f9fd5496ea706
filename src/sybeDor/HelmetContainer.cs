/*
 * Throws Viking helmets in growing waves. Each time stateTime, advanced by the base Update, goes
 * past TIME_BETWEEN_THROWS, that amount is taken off and a wave is added: one helmet, then two,
 * then three for every wave after that.
 */
using Sce.PlayStation.Core; 					// for Vector2
using Sce.PlayStation.Core.Graphics;			// for GraphicsContext
using Sce.PlayStation.Framework;

namespace sybeDor
{
	public class HelmetContainer : ProjectileContainer
	{
		private const int TIME_BETWEEN_THROWS = 30;
		private const int MAX_HELMETS = 3;
		private int currentHelmetNumber;
		/// <summary>
		/// Kept here because each VikingHelmet is built from the engine and graphics context.
		/// </summary>
		private GameFramework engine;
		private GraphicsContext graphics;
		public HelmetContainer (GameFramework engine, GraphicsContext graphics) : base(engine, graphics)
		{
			this.engine = engine;
			this.graphics = graphics;
			currentHelmetNumber = 0;
		}
		public void Update(double deltaTime, Rectangle player) {
			base.Update (deltaTime, player);
			if (stateTime > TIME_BETWEEN_THROWS) {
				// Subtracting instead of resetting carries any extra time into the next interval.
				stateTime -= TIME_BETWEEN_THROWS;
				if (currentHelmetNumber < MAX_HELMETS) {
					currentHelmetNumber++;
				}
				for (int i = 0; i < currentHelmetNumber; i++) {
					projectiles.Add (new VikingHelmet (engine, graphics));
				}
			}
		}
	}
}
