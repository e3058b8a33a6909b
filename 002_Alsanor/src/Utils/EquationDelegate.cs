/*
 * Float function of t, d, b and c; when b or c is left out, it takes 0 or 1 from this declaration.
 */
namespace Alsanor.Utils
{
	public delegate float EquationDelegate(float t, float d, float b = 0, float c = 1);

}
