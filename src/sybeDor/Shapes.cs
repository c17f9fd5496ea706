/*
 * Defines the shapes used for collision: an empty Shape base, an axis-aligned Rectangle stored as
 * top-left corner plus width and height, and a Circle stored as centre plus radius.
 * CollisionChecker chooses its test by checking which subclass it is given.
 */
namespace sybeDor
{
	public class Shape
	{
		public Shape() {}
	}
	public class Rectangle : Shape
	{
		private Point topLeft;
		private double width;
		private double height;
		/// <summary>
		/// Width and height are doubles, while the setters take floats and the corner is stored as
		/// float coordinates.
		/// </summary>
		public Rectangle(float topLeftX, float topLeftY, double width, double height) {
			this.topLeft = new Point(topLeftX, topLeftY);
			this.width = width; 
			this.height = height;

		}
		public void SetTopLeftX(float xPos) {
			this.topLeft.X = xPos;
		}
		public void SetTopLeftY(float yPos) {
			this.topLeft.Y = yPos;
		}
		public void SetWidth(float width) {
			this.width = width;
		}
		public void SetHeight(float height) {
			this.height = height;
		}
		public double GetTopLeftX() {
			return this.topLeft.X;
		}
		public double GetTopLeftY() {
			return this.topLeft.Y;
		}
		public double GetWidth() {
			return this.width;
		}
		public double GetHeight() {
			return this.height;
		}
		public Point GetTopLeftPoint() {
			return this.topLeft;
		}
		public Point GetCentrePoint() {
			// Centre is top-left plus half the size: top-left (10,20) with width 30 and height 40
			// gives (25,40).
			return new Point((float)(topLeft.X + width/2), (float)(topLeft.Y + height/2));
		}
	}
	public class Circle : Shape
	{
		public float Radius;

		/// <summary>
		/// Replaced with the constructor's coordinates, so every Circle ends up centred where it
		/// was built.
		/// </summary>
		public Point Center = new Point(0, 0);

		public Circle(float X, float Y, float Radius)
		{
			Center.X = X;
			Center.Y = Y;
			this.Radius = Radius;
		}
	}
}
