/*
 * Spawns and moves three projectiles. VikingHelmet and Tomato start on one of the four screen
 * edges chosen by RandomPoint. They aim at the player's last known top-left corner, turned about
 * the start by a whole angle from -15 to 14 degrees, and move along start + time × Speed. Speed is
 * half the offset, so the aim point is reached at two seconds. A helmet is marked dead once it
 * leaves the 1280x720 space; an ordinary tomato is thrown again, while one made with
 * insideBigTomato flies out from the centre and dies. A Coin sits at a random inner spot, cycles
 * six texture strips and expires after five seconds, and Coins adds one each time its stateTime
 * passes three.
 */
using System;
using Dodge;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Framework;


namespace sybeDor
{
	// Projectile used in Level
	public class VikingHelmet : Projectile
	{
		/// <summary>
		/// Must equal the sum of Weights (2+2+3+3+4+4+3+3+2+2), so the walk in RandomPoint always
		/// stops on an index.
		/// </summary>
		private const int SUM_OF_WEIGHTS = 28;
		
		private GameFramework engine;
		/// <summary>
		/// Index i is picked with chance Weights[i]/28, so indices 4 and 5 come up most often, at
		/// 4/28 each.
		/// </summary>
		private int[] Weights = { 2, 2, 3, 3, 4, 4, 3, 3, 2, 2 };
		private Point start;
		private Point end;
		private double throwTime;
		private Point Speed;
		private Random rand;
		private Circle circleBounds;
		private Rectangle lastKnownPlayerLocation;
		private Boolean dead;

		public VikingHelmet (GameFramework engine,GraphicsContext graphics) : base()
		{
			sprite = new SimpleSprite (graphics, Assets.vikingHelmetTexture);
			this.engine = engine;
			
			// Each instance is seeded from a fresh Guid's hash rather than a shared default seed.
			rand = new Random (Guid.NewGuid().GetHashCode());
			
			// The aim until UpdatePlayerLocation is called; it must be set before ResetThrow,
			// which reads it.
			lastKnownPlayerLocation = new Rectangle(640.0f, 720.0f, 1.0, 1.0);
			ResetThrow ();
			
			sprite.Scale.X = 0.3f;
			sprite.Scale.Y = 0.3f;
			
            // start is null until ResetThrow runs, so these lines must follow that call.
            sprite.Position.X = start.X;
            sprite.Position.Y = start.Y;
            
            // The radius is half the scaled texture width, so the hit circle spans the drawn
            // width.
            circleBounds = new Circle(sprite.Position.X, sprite.Position.Y,
                    (Assets.vikingHelmetTexture.Width * sprite.Scale.X) / 2.0f);
            dead = false;
		}

		public override void Update (double deltaTime)
		{
			throwTime += deltaTime;
			
			// Position comes from start and total throwTime rather than a per-frame step, so
			// rounding does not build up. E.g. start (0,360) and Speed (320,0) give x = 480 after
			// 1.5 s. A start on an edge passes the strict bound test below.
			sprite.Position.X = (float)(start.X + throwTime * Speed.X);
            sprite.Position.Y = (float)(start.Y + throwTime * Speed.Y);
            
            // remove this projectile if out of bounds
            if(sprite.Position.X < 0 || sprite.Position.X > Constants.WIDTH || sprite.Position.Y < 0 || sprite.Position.Y > Constants.HEIGHT)
            	dead = true;
            
            // Spin grows by 10 units of sprite.angle per second, whatever the frame rate.
            sprite.Rotate (sprite.angle + 10.0f * (float)deltaTime);
            
            // The hit circle follows sprite.Position each frame, so CheckCollision tests where the
            // helmet is now.
            circleBounds.Center.X = sprite.Position.X;
            circleBounds.Center.Y = sprite.Position.Y;
		}
		
		public override void Draw (double deltaTime)
		{
			sprite.Render ();
		}
		

		/// <summary>
		/// spawnLine numbers the edge of the given point (0 left, 1 bottom, 2 right, 3 top). A
		/// corner takes the first test it meets, so (0,720) counts as left. The value 4 matches no
		/// draw, so no edge is excluded.
		/// </summary>
		public Point RandomPoint(Point startPoint = null)
        {
            int spawnLine;
            if (startPoint != null)
            {
                if (startPoint.X == 0)
                    spawnLine = 0; // left
                else if (startPoint.Y == Constants.HEIGHT)
                    spawnLine = 1; // below
                else if (startPoint.X == Constants.WIDTH)
                    spawnLine = 2; // right
                else
                    spawnLine = 3; // top
            }
            else
                spawnLine = 4; // no previous -> spawn randomly on any line
            
            // Bumping a match to the next edge keeps the previous edge out but doubles the next
            // one's chance: after a left start, bottom comes up 2 times in 4.
            int randLine = rand.Next(4);    // pick a spawn line other than the previous one
            if (randLine == spawnLine)
                randLine = (randLine + 1) % 4;

            // Subtracts weights until the draw falls inside one. E.g. draw 5: 5-2=3, 3-2=1, and
            // 1<3, so index 2.
            float tempPosition = rand.Next(SUM_OF_WEIGHTS);
            for(int i = 0; i < Weights.Length; i++)
            {
                if (tempPosition < Weights[i])
                {
                    tempPosition = i;
                    break;  // determined position
                }
                else
                    tempPosition -= Weights[i];
            }

            float x, y;
            if (randLine == 0 || randLine == 2)
            {

                if (randLine == 0)
                    x = 0; //left
                else
                    x = Constants.WIDTH; //right

                // The spot along a side edge is 720/(i+1): indices 0 to 9 give 720, 360, 240 and
                // so on down to 72, so spots crowd toward the top.
                y = (Constants.HEIGHT / (tempPosition + 1));

            }
            else
            {
                // Top and bottom edges use 1280/(i+1), from 1280 down to 128; index 2 gives about
                // 426.7.
                x = (Constants.WIDTH / (tempPosition + 1));
                if (randLine == 3)
                    y = 0; //top 
                else
                    y = Constants.HEIGHT; //bottom
            }
            // A repeat of the current start draws again, passing start so that its edge is
            // excluded. ResetThrow calls with no argument, so only this retry excludes an edge.
            if (start != null && start.X==x && start.Y==y)
                return RandomPoint(start);
            else
                return new Point(x, y);
        }
		
		public void ResetThrow()
		{
			start = RandomPoint();
           	
            // The aim is the player's top-left corner turned about start by rand.Next(30)-15
            // degrees.
            end = RotatePoint(new Point((float)lastKnownPlayerLocation.GetTopLeftX(), (float)lastKnownPlayerLocation.GetTopLeftY()), 
                                              start, rand.Next(30) - 15);
            
            // At throwTime 2 the helmet reaches end and keeps going until it leaves the screen.
            // E.g. start (1280,360) and end (640,360) give Speed (-320,0).
            Speed = new Point((end.X - start.X) / 2, (end.Y - start.Y) / 2);
            throwTime = 0.0;
		}
		
		public Circle GetBounds()
		{
			return circleBounds;
		}
		
		public override Boolean CheckCollision(Shape shape)
		{
			return CollisionChecker.CheckForCollision (circleBounds, shape);
		}
		
		public override void UpdatePlayerLocation(Rectangle player)
		{
			lastKnownPlayerLocation = player;
		}

        /// <summary>
        /// Rotates pointToRotate about centerPoint. E.g. (10,0) about (0,0) by 90 degrees gives
        /// (0,10); with y growing downward, as the spawn lines take it, that is a clockwise turn on
        /// screen.
        /// </summary>
        private static Point RotatePoint(Point pointToRotate, Point centerPoint, double angleInDegrees)
        {
            double angleInRadians = angleInDegrees * (Math.PI / 180);
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);

            return new Point
            {
                X =
                    (float)(cosTheta * (pointToRotate.X - centerPoint.X) -
                    sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X),
                Y =
                    (float)(sinTheta * (pointToRotate.X - centerPoint.X) +
                    cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y)
            };
        }

		public override Boolean IsDead()
		{
			return dead;
		}
	}
	
	//class for projectile used in Level
	public class Tomato : Projectile
	{
	    private const int SUM_OF_WEIGHTS = 28;
	
		private GameFramework engine;
		private int[] Weights = { 2, 2, 3, 3, 4, 4, 3, 3, 2, 2 };
		private Point start;
		private Point end;
		private double throwTime;
		private Point Speed;
		private Random rand;
		private Circle circleBounds;
		private Rectangle lastKnownPlayerLocation;
		/// <summary>
		/// When true, the tomato flies outward from the screen centre once and then is dead,
		/// instead of being thrown again at the player.
		/// </summary>
		private Boolean insideBigTomato;
		
		public Tomato(GameFramework engine, GraphicsContext graphics, Boolean insideBigTomato = false) : base()
		{
			sprite = new SimpleSprite (graphics, Assets.tomatoTexture);
			this.engine = engine;
			// Must be stored before ResetThrow below, which picks the kind of throw from it.
			this.insideBigTomato = insideBigTomato;
			
			rand = new Random (Guid.NewGuid().GetHashCode());
			
			// For tomatoes the aim before any UpdatePlayerLocation call is the screen centre.
			lastKnownPlayerLocation = new Rectangle(640.0f, 360.0f, 1.0, 1.0);
			ResetThrow ();
			
			sprite.Scale.X = 0.6f;
			sprite.Scale.Y = 0.6f;
			
            sprite.Position.X = start.X;
            sprite.Position.Y = start.Y;
            
            circleBounds = new Circle(sprite.Position.X, sprite.Position.Y,
                    (Assets.tomatoTexture.Width * sprite.Scale.X) / 2.0f);
		}

		public override void Update (double deltaTime)
		{
			throwTime += deltaTime;
			
			sprite.Position.X = (float)(start.X + throwTime * Speed.X);
            sprite.Position.Y = (float)(start.Y + throwTime * Speed.Y);
            
            // remove this projectile if out of bounds
            if (sprite.Position.X < 0 || sprite.Position.X > Constants.WIDTH || sprite.Position.Y < 0 || sprite.Position.Y > Constants.HEIGHT)
            {
                // An ordinary tomato is never marked dead here; it restarts from a new edge each
                // time it leaves.
                if (insideBigTomato)
                    dead = true;
                else
                    ResetThrow();
            }
            
            sprite.Rotate (sprite.angle + 10.0f * (float)deltaTime);
            
            circleBounds.Center.X = sprite.Position.X;
            circleBounds.Center.Y = sprite.Position.Y;
		}
		
		public override void Draw (double deltaTime)
		{
			sprite.Render ();
		}


        public Point RandomPoint(Point startPoint = null)
        {
            int spawnLine;
            if (startPoint != null)
            {
                if (startPoint.X == 0)
                    spawnLine = 0; // left
                else if (startPoint.Y == Constants.HEIGHT)
                    spawnLine = 1; // below
                else if (startPoint.X == Constants.WIDTH)
                    spawnLine = 2; // right
                else
                    spawnLine = 3; // top
            }
            else
                spawnLine = 4; // no previous -> spawn randomly on any line

            int randLine = rand.Next(4);    // pick a spawn line other than the previous one
            if (randLine == spawnLine)
                randLine = (randLine + 1) % 4;

            float tempPosition = rand.Next(SUM_OF_WEIGHTS);
            for (int i = 0; i < Weights.Length; i++)
            {
                if (tempPosition < Weights[i])
                {
                    tempPosition = i;
                    break;  // determined position
                }
                else
                    tempPosition -= Weights[i];
            }

            float x, y;
            if (randLine == 0 || randLine == 2)
            {

                if (randLine == 0)
                    x = 0; //left
                else
                    x = Constants.WIDTH; //right

                y = (Constants.HEIGHT / (tempPosition + 1));

            }
            else
            {
                x = (Constants.WIDTH / (tempPosition + 1));
                if (randLine == 3)
                    y = 0; //top 
                else
                    y = Constants.HEIGHT; //bottom
            }
            if (start != null && start.X == x && start.Y == y)
                return RandomPoint(start);
            else
                return new Point(x, y);
        }
		
		public void ResetThrow()
		{
            if (insideBigTomato)
            {
            	// Starts at the centre and aims at a random edge point, so the flight reaches that
            	// edge at two seconds.
            	start = new Point(640.0f, 360.0f);
            	end = RandomPoint();
            }
			else
			{
				start = RandomPoint();
	           	
	            end = RotatePoint(new Point((float)lastKnownPlayerLocation.GetTopLeftX(), 
	                                        (float)lastKnownPlayerLocation.GetTopLeftY()),
	                                              start, rand.Next(30) - 15);
			}
            
            Speed = new Point((end.X - start.X) / 2, (end.Y - start.Y) / 2);
            // A throw under 100 on both axes, that is under 200 of travel on each axis in two
            // seconds, is drawn again. E.g. start (0,360) with end (150,400) gives Speed (75,20)
            // and is redrawn.
            if (Math.Abs(Speed.X) < 100 && Math.Abs(Speed.Y) < 100)
            {
            	ResetThrow();
            }
            throwTime = 0.0;
		}
		
		public Circle GetBounds()
		{
			return circleBounds;
		}
		
		public override Boolean CheckCollision(Shape shape)
		{
			return CollisionChecker.CheckForCollision (circleBounds, shape);
		}
		
		public override void UpdatePlayerLocation(Rectangle player)
		{
			lastKnownPlayerLocation = player;
		}

        private static Point RotatePoint(Point pointToRotate, Point centerPoint, double angleInDegrees)
        {
            double angleInRadians = angleInDegrees * (Math.PI / 180);
            double cosTheta = Math.Cos(angleInRadians);
            double sinTheta = Math.Sin(angleInRadians);

            return new Point
            {
                X =
                    (float)(cosTheta * (pointToRotate.X - centerPoint.X) -
                    sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X),
                Y =
                    (float)(sinTheta * (pointToRotate.X - centerPoint.X) +
                    cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y)
            };
        }

		public override Boolean IsDead()
		{
			return dead;
		}

        /// <summary>
        /// Replaces only start; Speed from the last ResetThrow is kept, so the same path is
        /// shifted, and the sprite moves there at the next Update.
        /// </summary>
        public void SetStartPosition(Point start)
        {
        	this.start = start;
        }
	}
	
	//projectile used in Level
	public class Coin : Projectile
	{		
		/// <summary>
		/// Seconds before IsDead turns true.
		/// </summary>
		private const float COIN_LIFE = 5.0f;
    	private const int FRAMESINANIMATION = 6;
		
		private GameFramework engine;
    	private Circle circleBounds;
    	private Rectangle lastKnownPlayerLocation;
    	private float lifeLeft;
    	private Animation frames;
    	private double stateTime;

    	/// <summary>
    	/// Holds six frames side by side across its width, as Draw slices it.
    	/// </summary>
    	Texture2D texture = Assets.coinTexture;

		public Coin(GameFramework engine, GraphicsContext graphics) : base()
		{
			sprite = new SimpleSprite (graphics, texture);
			this.engine = engine;
			
			
			lastKnownPlayerLocation = new Rectangle(640.0f, 720.0f, 1.0, 1.0);
			ResetCoin ();
			
			sprite.Scale.X = 0.1f;
			sprite.Scale.Y = 0.6f;

			// Set once, since a coin never moves: centred at Position plus half the sprite size,
			// with a fixed radius of 20.
			circleBounds = new Circle(sprite.Position.X + sprite.Width / 2, sprite.Position.Y + sprite.Height / 2,
				20.0f);

			// 0.1 s a frame over six frames, so one cycle takes 0.6 s.
			frames = new Animation(0.1f, FRAMESINANIMATION);
			lifeLeft = COIN_LIFE;
			stateTime = 0.0;
		}

		public override void Update (double deltaTime)
		{
			stateTime += deltaTime;
			// Marks the coin dead once more than COIN_LIFE seconds have been counted; it is not
			// removed here.
			lifeLeft -= (float)deltaTime;
			if (lifeLeft < 0)
			{
				dead = true;
			}
		}

		public override void Draw (double deltaTime)
		{
			int frame = frames.GetFrame(stateTime);
			// Frame f shows the strip from Width/6*f to Width/6*(f+1) at full height. E.g. width
			// 600 and frame 2 give 200 to 300; integer division drops any remainder.
			sprite.SetTextureCoord(texture.Width/FRAMESINANIMATION * frame, 0, texture.Width/FRAMESINANIMATION * (frame + 1), texture.Height);
			
			sprite.Render();
		}

		public void ResetCoin()
		{
			Random rand = new Random();
			// X runs from 128 to 1151 and Y from 72 to 647, keeping about a tenth of 1280 and of
			// 720 clear on each side.
			int newX = rand.Next(1024) + 128;
			int newY = rand.Next(576) + 72;
			
			sprite.Position.X = newX;
            sprite.Position.Y = newY;
		}
		
		public Circle GetBounds()
		{
			return circleBounds;
		}
		
		public override Boolean CheckCollision(Shape shape)
		{
			return CollisionChecker.CheckForCollision (circleBounds, shape);
		}
		
		public override void UpdatePlayerLocation(Rectangle player)
		{
			lastKnownPlayerLocation = player;
		}
	
		public override Boolean IsDead()
		{
			return dead;
		}
	}

	// container of coins used in Level
	public class Coins : ProjectileContainer
	{
		private const int TIME_BETWEEN_COINS = 3;
		private GameFramework engine;
		private GraphicsContext graphics;

		public Coins (GameFramework engine, GraphicsContext graphics) : base(engine,graphics)
		{
			this.engine = engine;
			this.graphics = graphics;
		}

		public void Update(double deltaTime, Rectangle player)
		{
			base.Update (deltaTime, player);
			// Subtracting keeps the overshoot, so 3.05 leaves 0.05 toward the next coin. Only one
			// coin is added per call, even if stateTime is past 6.
			if (stateTime > TIME_BETWEEN_COINS)
			{
				stateTime -= TIME_BETWEEN_COINS;
				projectiles.Add(new Coin(engine,graphics));
			}
		}
	}


	//class for animations
	public class Animation
	{
		private double frameDuration;
    	private int frameCount;

		public Animation(double frameDuration, int frameCount)
		{
			this.frameDuration = frameDuration;
			this.frameCount = frameCount;
		}

		public int GetFrame(double stateTime)
		{
			// Truncates to whole frames, then wraps. E.g. duration 0.1, six frames and stateTime
			// 0.75 give 7, then 1. frameCount must be above zero, since % by zero throws.
			int frame = (int)(stateTime/frameDuration);
			frame %= frameCount;
        	return frame;
		}

	}
}
