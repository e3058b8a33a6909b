/*
 * A view that can be swiped, plus a recognizer that calls its left or right handler when a drag
 * ends more than 0.1 pixels horizontally from where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public abstract class DragableView : WireableView
    {
        public abstract void OnGoRight();
        public abstract void OnGoLeft();
    }

    public class ViewDragRecognizer : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        const float DRAG_THRESHOLD = 0.1f;

        public DragableView tragetView;

        public void OnDrag(PointerEventData eventData) { }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Start minus end, so dragging leftward gives a positive x and calls OnGoRight.
            var deltaTotal = eventData.pressPosition - eventData.position;

            if (deltaTotal.x > DRAG_THRESHOLD)
            {
                tragetView.OnGoRight();
            }
            else if (deltaTotal.x < -DRAG_THRESHOLD)
            {
                tragetView.OnGoLeft();
            }
        }
    }
}
