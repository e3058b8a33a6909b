// Stand-in for Unity: 4D vector value type, passed to shaders as a global vector.
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w = 0f) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}
}
