// Stand-in for Unity: 2D rectangle given by its x/y corner and its width/height.
namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

		/// <summary>The corner with the smallest x and y.</summary>
		public Vector2 min => new Vector2(x, y);
		/// <summary>The corner with the largest x and y.</summary>
		public Vector2 max => new Vector2(x + width, y + height);
	}
}
