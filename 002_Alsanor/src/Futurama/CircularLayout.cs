/*
 * Arranges the children of this transform on a horizontal circle and rotates which child sits in
 * front. The child at sibling index 0 is placed at angle zero and the rest fan out on both sides,
 * so centering a child means moving siblings from the front of the list to the back until the
 * tracked center index matches. Moves wrap around, and layout can tween positions with DOTween,
 * pausing any earlier sequence.
 */
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Futurama
{
    public class CircularLayout : MonoBehaviour
    {
        public float radius = 10f;
        public float distanceAngle = 15f;
        public float tweenDuration = 1;

        int _centerIndex = 0;

        public int centerIndex
        {
            get { return _centerIndex; }
        }

        Sequence _sequence;

        public void Init(int startIndex)
        {
            for (int i = 0, amount = transform.childCount; i < amount; i++)
            {
                transform.GetChild(i).name = "Child " + i;
            }

            _centerIndex = 0;

            CenterChildAt(startIndex);
        }

        public void LayoutChildren(bool animated)
        {
            var amount = transform.childCount;
            // Converts degrees to radians, e.g. 15 degrees gives about 0.26.
            var angleStep = distanceAngle / 360f * 2f * Mathf.PI;

            if (animated)
            {
                if (_sequence != null)
                {
                    _sequence.Pause();
                }
                _sequence = DOTween.Sequence();
            }

            for (int i = 0; i < amount; i++)
            {
                var each = transform.GetChild(i);
                float angle = i * angleStep;
                // Children past the halfway point wrap to negative angles: with 6 children at 15
                // degrees, child 5 sits at -15 degrees beside child 0.
                if (i > amount / 2f)
                {
                    angle = -(amount - i) * angleStep;
                }
                var offset = new Vector3(radius * Mathf.Cos(angle), 0, radius * Mathf.Sin(angle));

                // The children at index amount/2 and amount/2 + 1 snap into place instead of
                // tweening; with 6 children those are indices 3 and 4.
                if (animated && i != amount / 2 && i != (amount / 2 + 1))
                {
                    _sequence.Insert(0, transform.GetChild(i).transform.DOLocalMove(offset, tweenDuration));
                }
                else
                {
                    each.localPosition = offset;
                }
            }

            if (animated)
            {
                _sequence.Play();
            }
        }

        public void MoveRight()
        {
            var childCount = transform.childCount;
            // Adding childCount before the second modulo makes index 0 wrap to the last child
            // instead of -1.
            CenterChildAt(((_centerIndex - 1) % childCount + childCount) % childCount);
        }

        public void MoveLeft()
        {
            CenterChildAt((_centerIndex + 1) % transform.childCount);
        }

        void CenterChildAt(int index, bool animate = true)
        {
            // Each pass moves the first child to the end and advances the center index by one, so
            // going from 2 to 1 with 6 children takes five passes; index must lie in 0 to
            // childCount - 1 for the loop to end.
            while (_centerIndex != index)
            {
                transform.GetChild(0).SetAsLastSibling();
                _centerIndex = (_centerIndex + 1) % transform.childCount;
            }
            LayoutChildren(animate);
        }
    }
}
