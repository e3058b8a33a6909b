/*
 * Shows or hides one star on a level node. Setting earned to true also plays the "Node_got_star"
 * clip when an Animation component is present. The particle burst plays only when
 * PlayStarUnlockParticles is called.
 */
using UnityEngine;


namespace Alsanor.Futurama
{
	public class LevelNodeStarView : MonoBehaviour
	{
		public bool earned
		{
			set
			{
				gameObject.SetActive(value);
				if(value)
				{
					Animation animation = GetComponent<Animation>();
					if(animation)
					{
						animation.Play("Node_got_star");
					}
				}

			}
		}

		public ParticleSystem starEarnedParticles;

		public void PlayStarUnlockParticles ()
		{
			if(starEarnedParticles)
			{
				starEarnedParticles.Play();
			}
		}
	}
}
