/*
 * Owns the active projectiles. Update passes the player rectangle to each live projectile and
 * advances it, then removes dead ones; Draw renders whatever remains. CheckForCollisions removes
 * at most one projectile that hits the shape and reports whether a hit happened.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Framework;

namespace sybeDor
{
	public class ProjectileContainer
	{
		protected double stateTime;
		protected List<Projectile> projectiles = new List<Projectile>();
		
		public ProjectileContainer (GameFramework engine, GraphicsContext graphics)
		{
			this.stateTime = 0.0;
		}
		
		public void Update(double deltaTime, Rectangle player)
		{
			stateTime += deltaTime;
			
			// Removal waits for a second pass because changing a List during foreach throws an
			// exception.
			List<Projectile> discard = new List<Projectile>();
			foreach(Projectile p in projectiles){
				if(p.IsDead())
				{
					discard.Add(p);
				}
				else
				{
					p.UpdatePlayerLocation(player);
					p.Update(deltaTime);
				}
			}

			foreach(Projectile p in discard)
			{
				projectiles.Remove(p);
			}
		}
		
		public void Draw(double deltaTime)
		{
			for(int i = 0; i < projectiles.Count; i++)
			{
				projectiles[i].Draw(deltaTime);
			}
		}
		
		/// <summary>
		/// Stops at the first hit, so two projectiles touching the shape in the same frame count as
		/// one collision per call; the other stays in the list for the next call.
		/// </summary>
		public virtual bool CheckForCollisions(Shape shape)
		{
			Projectile col = null;
			foreach(Projectile p in projectiles)
			{
				if(p.CheckCollision(shape))
				{
					col = p;
					break;
				}
			}
			
			if(col != null)
			{
				projectiles.Remove(col);
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public void AddProjectile(Projectile proj)
		{
			projectiles.Add(proj);
		}
		
		public int GetProjectileNumber(){
			return projectiles.Count;
		}
	}
}
