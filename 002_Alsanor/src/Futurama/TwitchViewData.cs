/*
 * Value object for one feed entry, used by the feed cells and by the notification banner. Equality
 * and hashing compare the style and every text field but not characterSprite, so two entries with
 * different sprites still count as equal.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TwitchViewData
	{
		public TwitchViewStyle style;

	    public string realName;
        public string twitcherName;
        public string time;
        public string text;
        public string likes;
		public string author;

		public Sprite characterSprite;

		public override bool Equals(object obj)
		{
			if (!(obj is TwitchViewData))
			{
				return false;
			}
			return this == obj as TwitchViewData;
		}
		public override int GetHashCode()
		{
			// Concatenates the same fields that == compares, so equal objects produce equal
			// hashes.
			return (style.ToString() + realName + twitcherName + time + text + likes + author).GetHashCode();
		}

		public static bool operator ==(TwitchViewData a, TwitchViewData b)
		{
			return (
				a.style == b.style &&
				a.realName == b.realName &&
				a.twitcherName == b.twitcherName &&
				a.time == b.time &&
				a.text == b.text &&
				a.likes == b.likes &&
				a.author == b.author
			);
		}

		public static bool operator !=(TwitchViewData a, TwitchViewData b)
		{
			return !(a == b);
		}
	}
}
