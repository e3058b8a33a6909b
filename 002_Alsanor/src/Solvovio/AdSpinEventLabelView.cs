/*
 * An empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class AdSpinEventLabelView : MonoBehaviour
	{
	}
}
