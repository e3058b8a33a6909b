/*
 * Serializable audio tree: groups hold a name, an expanded flag and child nodes, and each leaf
 * item wraps one AudioId.
 */
using UnityEngine;
using System;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.internals;

namespace Alsanor.Futurama {
	[Serializable]
	public class AudioNode {}

	[Serializable]
	public class AudioGroup : AudioNode {
		public string name;

		public AudioNode[] children;

		public bool expanded;
	}

	[Serializable]
	public class AudioIdItem : AudioNode {
		public AudioId id;

		public AudioIdItem(AudioId id) {
			this.id = id;
		}
	}
}
