/*
 * A player character that rocks back and forth on every update, follows a finger once a touch
 * lands near it, and switches texture frame as lives are lost. Update keeps the horizontal
 * position in range and recentres the collision rectangle on the sprite. HandleTouch must first
 * see a Down event near the sprite before Move events drag it; an Up event releases it.
 */
using Dodge;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Framework;

namespace sybeDor
{
	public class Player : DisplayableObject
	{
		private const int INITIAL_LIVES = 3;
		private const int FRAMES_IN_ANIMATION = 3;
		bool m_bBounceRight = true;
		GameFramework m_pEngine;
		Point m_pSpeed;
		int m_iLives;
		bool m_bIsTouched = false;
		
		public Player(GameFramework engine, GraphicsContext graphics)
		{
			sprite = new SimpleSprite(graphics, Assets.operaPlayerTexture);
	        m_pEngine = engine;
			sprite.Scale.X = 0.2f;
			sprite.Scale.Y = 0.6f;
			
			sprite.Position.X = 640;
			sprite.Position.Y = 360;
						
			// Shows only the first of three equal-width frames in the texture, the picture for
			// full lives.
			sprite.SetTextureCoord(0,0,Assets.operaPlayerTexture.Width/FRAMES_IN_ANIMATION, Assets.operaPlayerTexture.Height);
			
			m_iLives = INITIAL_LIVES;
			
			bounds = new Rectangle(sprite.Position.X, sprite.Position.Y, sprite.Width, sprite.Height);
		}
		
		public override void Update(double deltaTime)
		{
			
			// Only the horizontal position is held within 0 to 1280; Y is left unclamped.
			if(sprite.Position.X > Constants.WIDTH){
				sprite.Position.X = Constants.WIDTH;
			}
			else if(sprite.Position.X < 0){
				sprite.Position.X = 0;
			}
			
			SetBounce((float)deltaTime);
			bounds.SetTopLeftX(sprite.Position.X - sprite.Width/2);
			bounds.SetTopLeftY(sprite.Position.Y - sprite.Height/2);
		}
		
		public override void Draw(double deltaTime)
		{
			sprite.Render();
		}
		
		public void SetBounce(float deltaTime)
		{
			if(m_bBounceRight){
				
				// The angle changes by 0.6 per unit of deltaTime until it passes plus or minus
				// 0.05, then the direction reverses, giving a small rocking motion.
				sprite.Rotate(sprite.angle + 0.6f * deltaTime);
				if(sprite.angle > 0.05f){
					m_bBounceRight = false;
				}
				
			}
			else{
				sprite.Rotate(sprite.angle - 0.6f * deltaTime);
				if(sprite.angle < -0.05f){
					m_bBounceRight = true;
				}
			}

		}
		
		
		public void HandleTouch(TouchData touch)
		{
			// The +0.5 shift maps touch values from -0.5..0.5 onto pixels, so a touch X of 0.0
			// becomes 640 and 0.5 becomes 1280.
			int x = (int)((0.5 + touch.X) * Constants.WIDTH);
			int y = (int)((0.5 + touch.Y) * Constants.HEIGHT);
			
			if(touch.Status == TouchStatus.Down)
			{
				// The grab area extends a full sprite width and height either side of Position,
				// twice the drawn size.
				if(x > sprite.Position.X - sprite.Width && x < sprite.Position.X + sprite.Width)
				{
					if(y > sprite.Position.Y - sprite.Height && y < sprite.Position.Y + sprite.Height)
					{
						m_bIsTouched = true;
					}
				}
			}
			
			if(touch.Status == TouchStatus.Up){
				m_bIsTouched = false;
			}
			
			if(touch.Status == TouchStatus.Move)
			{
				if(m_bIsTouched)
				{
					sprite.Position.X = x;
					sprite.Position.Y = y;
				}
			}
		}
		
		public void LoseLife(){
			m_iLives--;
			// Picks frame 3 minus lives; with 2 lives left, the frame runs from Width/3 to
			// 2*Width/3, the second picture.
			sprite.SetTextureCoord((INITIAL_LIVES - m_iLives)*Assets.operaPlayerTexture.Width/FRAMES_IN_ANIMATION, 0, (INITIAL_LIVES-(m_iLives-1))*Assets.operaPlayerTexture.Width/FRAMES_IN_ANIMATION, Assets.operaPlayerTexture.Height);
		}
		
		public bool IsDead()
		{
			return m_iLives == 0;
		}
	}
}
