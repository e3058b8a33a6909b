/*
 * On Start, finds a TutorialView in the scene and animates its helping hand with the two positions
 * (0, 0) and (150, 0), so the scene must contain a TutorialView.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	class HelpingHandTester : MonoBehaviour
	{
		// Use this for initialization
		void Start () 
		{
			TutorialView view = GameObject.FindObjectOfType<TutorialView>();
			List<Alsanor.Utils.Math.Vector2F> positions = new List<Alsanor.Utils.Math.Vector2F>();

			positions.Add(new Alsanor.Utils.Math.Vector2F{x=0, y=0});
			positions.Add(new Alsanor.Utils.Math.Vector2F{x=150, y=0});

			view.AnimateHelpingHand(positions);
		}
		
	}
}
