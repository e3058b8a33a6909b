using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class HeightScaleWithTargetChildren : MonoBehaviour {

		public VerticalLayoutGroup target;
		public float offset = 0.0f;
		
		void Update()
		{
		}

		/// <summary>
		/// Sums the heights of active children plus spacing once per child, then adds offset.
		/// Example: two active 50-high children with spacing 10 and offset 5 give 125. It must be
		/// called by hand because Update is empty.
		/// </summary>
		public void UpdateHeight(){
			// loop over all children in group
			float height = 0;

			// collect heights
			int childCount = target.transform.childCount;
			for(int i=0;i<childCount; ++i){
				RectTransform c = target.transform.GetChild(i) as RectTransform;

				// Inactive children are skipped, so hidden rows take no space.
				if(c.gameObject.activeSelf){ // only count active children!
					height += c.sizeDelta.y + target.spacing + 0;
				}
			}

			// take over height & offset
			Vector2 sizeDelta = (transform as RectTransform).sizeDelta;
			sizeDelta.y = height + offset;
			(transform as RectTransform).sizeDelta = sizeDelta;
		}
	}
}
