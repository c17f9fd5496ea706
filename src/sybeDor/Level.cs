/*
 * Owns a play level's tomato, helmet and coin containers and drives them each frame with the
 * player bounds last stored through UpdatePlayerLocation. Update advances all three, then may
 * spawn one tomato. Draw paints them in the same order. Collision queries report a hit by a tomato
 * or helmet separately from touching a coin.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Framework;


namespace sybeDor
{
	// a level using traps (projectiles) and enemies usually
	public class Level : DisplayableObject
	{
		private GameFramework engine;
		private GraphicsContext graphics;

		/// <summary>
		/// Set from outside after each level update, so the containers always move using the bounds
		/// stored on the previous frame.
		/// </summary>
		private Rectangle lastKnownPlayerLocation;

		// projectiles, enemies within this Level
		private TomatoContainer tomatoes;
		private HelmetContainer helmets;
		private Coins coins;
		private double stateTime;
		
		public Level(GameFramework engine, GraphicsContext graphics) : base() 
		{
			this.engine = engine;
			this.graphics = graphics;
			stateTime = 0.0;

			tomatoes = new TomatoContainer(engine, graphics);
			helmets = new HelmetContainer(engine, graphics);
			coins = new Coins(engine,graphics);
		}
		
		public override void Update(double deltaTime)
		{
			stateTime += deltaTime;

			tomatoes.Update(deltaTime, lastKnownPlayerLocation);
			helmets.Update(deltaTime, lastKnownPlayerLocation);
			coins.Update(deltaTime, lastKnownPlayerLocation);
			
			// At most one tomato is added per update, and only while fewer than 12 are counted and
			// the container reports that adding is allowed.
			if (tomatoes.GetProjectileNumber() < 12 && tomatoes.IsOkToAdd())
			{
				tomatoes.AddProjectile(new Tomato(engine, graphics));
			}
		}
		
		public override void Draw(double deltaTime)
		{
			tomatoes.Draw(deltaTime);
			helmets.Draw(deltaTime);
			coins.Draw(deltaTime);
		}
		
		// returns true when the player was hit by a tomato or a helmet
		public Boolean CheckForCollision(Rectangle player)
		{
			// Short-circuit evaluation means helmets are not checked on a call where a tomato
			// already reports a hit.
			if (tomatoes.CheckForCollisions(player) || helmets.CheckForCollisions(player))
			{
				return true;
			}

			return false;
		}

		public Boolean CheckForCoinCollision(Rectangle player)
		{
			if (coins.CheckForCollisions(player))
			{
				return true;
			}

			return false;
		}
		
		public void UpdatePlayerLocation(Rectangle player)
		{
			lastKnownPlayerLocation = player;
		}
	}
}
