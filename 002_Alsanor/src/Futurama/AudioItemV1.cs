using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One sound of an audio registry: the clip played for an audio id and character, with its
	/// settings. Several items for the same id and character are its variations.
	/// </summary>
	[Serializable]
	public class AudioItemV1
	{
		public AudioId audioId;
		public CharacterId characterId = CharacterId.Default;
		public AudioClip audioClip;
		/// <summary>
		/// Percent scale; 100 is full volume.
		/// </summary>
		public float volumePercentage = 100f;
		/// <summary>
		/// Items of the same non-zero group share one repeat limit; 0 means no group.
		/// </summary>
		public int groupId;
		/// <summary>
		/// Seconds between the request and the start of the sound.
		/// </summary>
		public float delay;
		/// <summary>
		/// How much of the clip's end (in percent) a next play of the same group may overlap.
		/// </summary>
		public float overlapPercentage;
	}
}
