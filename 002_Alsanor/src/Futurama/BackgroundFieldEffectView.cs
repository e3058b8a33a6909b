/*
 * Drives a background field behind two door sprites. Update turns the animated Frame value into
 * the door sprite, in the editor as well through OnRenderObject. Hitpoint events swap the
 * background sprite: while hitpoints still equal their starting value the doors are hidden and the
 * background is set. Otherwise the doors are tinted with the colour for the starting hitpoints
 * and, after the event delay, shown, animated and given the new background.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Futurama
{
    [RequireComponent (typeof(Animation))]
    [ExecuteInEditMode]
    public class BackgroundFieldEffectView : ComponentEventReceiverBase {
        private Color32[] targetColors = new Color32[5] { 
            new Color32(0xFC, 0xFF, 0xCD, 0xFF), 
            new Color32(0xD3, 0xEA, 0x4D, 0xFF), 
            new Color32(0x1B, 0xA7, 0x42, 0xFF), 
            new Color32(0x00, 0x81, 0x84, 0xFF), 
            new Color32(0x00, 0x49, 0x5A, 0xFF) 
        };

        public Sprite[] targetFields;

        public float Frame = 0f;
        public Sprite[] Frames = null;

        public SpriteRenderer LeftDoor;
	    public SpriteRenderer RightDoor;
        public SpriteRenderer backgroundRenderer;

        void Update()
        {
            // Frame is floored to a sprite index, so a Frame of 2.7 shows Frames[2].
            int frame = Mathf.FloorToInt (Frame);
            // A negative index or a missing sprite list resets Frame to 0; an index past the end
            // clamps Frame and leaves the doors on their last sprite.
            if ( frame < 0 || Frames == null) {
                Frame = 0;
                return;
            }
            else if (frame >= Frames.Length) {
			    Frame = Frames.Length;
			    return;
		    }

            var nextSprite = Frames [frame];
            // Both doors always get the same sprite, so comparing with the right door stands for
            // both and skips reassigning an unchanged sprite.
            if (nextSprite != RightDoor.sprite)
                LeftDoor.sprite = RightDoor.sprite = nextSprite;
        }

        void OnRenderObject()
        {
            // In edit mode Unity does not call Update every frame, so rendering calls it to keep
            // the doors in step with Frame while previewing.
            if (!Application.isPlaying)
            {
                Update();
            }
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            if (itemEvent.id == ItemEventId.HitpointsChanged) {
                int hitpointsStart = (int) itemEvent.options["hitpointsStart"];
                int hitpointsCurrent = (int) itemEvent.options["hitpoints"];
                if (hitpointsStart == hitpointsCurrent) {
                    StartCoroutine(SetTargetField(hitpointsCurrent));
                    LeftDoor.gameObject.SetActive(false);
                    RightDoor.gameObject.SetActive(false);
                }
                else {
                    // Starting hitpoints of 1 select targetColors[0]; the five entries cover
                    // starting values 1 to 5.
                    var color = (Color)targetColors[hitpointsStart - 1];
                    LeftDoor.color = RightDoor.color = color;
                    StartCoroutine(StartAnimationDelayed(hitpointsCurrent, itemEvent.delay));
                }


            }
            return itemEvent.delay;
        }

        IEnumerator StartAnimationDelayed(int index, float delay){
			yield return new WaitForSeconds(delay);
            LeftDoor.gameObject.SetActive(true);
            RightDoor.gameObject.SetActive(true);
			StartCoroutine (SetTargetField(index));
			GetComponent<Animation>().Play();
		}

		IEnumerator SetTargetField(int hitpoints){
			yield return new WaitForSeconds(0.1f);
			backgroundRenderer.sprite = targetFields [hitpoints];
		}
	}
}
