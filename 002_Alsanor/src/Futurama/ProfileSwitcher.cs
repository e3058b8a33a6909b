/*
 * Switches a profile header between two layouts: a system layout that shows the logo container and
 * a normal one that shows the name container. SetProfile also moves and resizes the profile and
 * feed rect transforms vertically, to the Y position and height set in the inspector for the
 * chosen layout.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ProfileSwitcher : MonoBehaviour
    {
		public RectTransform profileTransform;
		public RectTransform feedContainerTransform;
        public GameObject nameContainer;
        public GameObject logoContainer;

		/// <summary>
		/// Each pair holds an anchored Y and a sizeDelta Y. Only the vertical component is applied,
		/// so the X position and width keep whatever the layout already has.
		/// </summary>
		public float normalProfileAnchoredY;
		public float normalProfileSizeDeltaY;
        public float systemProfileAnchoredY;
		public float systemProfileSizeDeltaY;

		public float normalFeedAnchoredY;
		public float normalFeedSizeDeltaY;
        public float systemFeedAnchoredY;
		public float systemFeedSizeDeltaY;

		public void SetProfile(bool isSystem)
		{
			this.nameContainer.SetActive(!isSystem);
			this.logoContainer.SetActive(isSystem);

			// Each branch writes all four values, so calling SetProfile with either flag fully
			// restores that layout whatever the previous one was.
			if (isSystem)
			{
				profileTransform.anchoredPosition = new Vector2(profileTransform.anchoredPosition.x, this.systemProfileAnchoredY);
				profileTransform.sizeDelta = new Vector2(profileTransform.sizeDelta.x, this.systemProfileSizeDeltaY);
                feedContainerTransform.anchoredPosition = new Vector2(feedContainerTransform.anchoredPosition.x, this.systemFeedAnchoredY);
                feedContainerTransform.sizeDelta = new Vector2(feedContainerTransform.sizeDelta.x, this.systemFeedSizeDeltaY);
			}
			else {
                profileTransform.anchoredPosition = new Vector2(profileTransform.anchoredPosition.x, this.normalProfileAnchoredY);
                profileTransform.sizeDelta = new Vector2(profileTransform.sizeDelta.x, this.normalProfileSizeDeltaY);
                feedContainerTransform.anchoredPosition = new Vector2(feedContainerTransform.anchoredPosition.x, this.normalFeedAnchoredY);
                feedContainerTransform.sizeDelta = new Vector2(feedContainerTransform.sizeDelta.x, this.normalFeedSizeDeltaY);
			}
		}
    }
}
