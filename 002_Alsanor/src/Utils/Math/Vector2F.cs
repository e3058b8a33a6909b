namespace Alsanor.Utils.Math
{
	/// <summary>
	/// Vector2&lt;float&gt; under a shorter name.
	/// </summary>
	public class Vector2F : Vector2<float>
	{
	}
}
