// Stand-in for the NativeShare plug-in: the device's share sheet, which is not available here.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	/// <summary>
	/// Shares nothing: there is no share sheet; says so in the log.
	/// </summary>
	public void Share(string shareText, string imagePath)
	{
		Debug.LogWarning("NativeShare: sharing is not available");
	}
}
