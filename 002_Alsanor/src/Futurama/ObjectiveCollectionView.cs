/*
 * Shows one icon view per level objective and animates progress toward it. UpdateProgressViews
 * finds or creates an ObjectiveView for each progress entry and sets its count, checkmark and
 * failed icon at once. CountDownObjective starts a coroutine for each scored item. The coroutine
 * asks the fly-up pool for a flying sprite aimed at the matching view's screen position, then
 * waits for the flight. After the wait it raises either the completed event or the fly-up end
 * event, and finally updates the view. The shared _objectiveViews list links both paths: views
 * created by progress updates are the ones that scored items later look up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ObjectiveCollectionView : MonoBehaviour 
    {
        public GameObject objectiveIconPrefab;
        public float[] distanceBetweenIcons;
        public Colors colors = new Colors();
        public bool showObjectiveFailedIcon;
        public ObjectiveFlyUpPoolView objectiveFlyUpPool;

        /// <summary>
        /// Filled on first use in GetTargetPosition and reused after that.
        /// </summary>
        private Camera _uiCamera;

        public bool hideAmountLabel { get; set; }

        /// <summary>
        /// Each backing event starts with an empty delegate, so the coroutine can raise it without
        /// a null check.
        /// </summary>
        private event Action _onObjectiveFlyUpBegin = delegate { };
        private event Action _onObjectiveFlyUpEnd = delegate { };
        private event Action _onObjectiveCompleted = delegate { };

        public event Action onObjectiveFlyUpBegin 
        {
            add { _onObjectiveFlyUpBegin += value; }
            remove { _onObjectiveFlyUpBegin -= value; } 
        }

        public event Action onObjectiveFlyUpEnd 
        {
            add { _onObjectiveFlyUpEnd += value; }
            remove { _onObjectiveFlyUpEnd -= value; } 
        }

        /// <summary>
        /// signals objectiveCompletion : ,
        /// supports the following case : when in last turn
        /// player checkmark  disappear due to animation 
        /// onObjectiveFlyUpEnd and the checkmark won't appear until next
        /// signal (onComplete)
        /// </summary>
        public event Action onObjectiveCompleted 
        {
            add { _onObjectiveCompleted += value; }
            remove { _onObjectiveCompleted -= value; } 
        }

        /// <summary>
        /// Only grows. Views are searched in creation order, and the first match wins.
        /// </summary>
        private readonly List<ObjectiveView> _objectiveViews = new List<ObjectiveView>();

        #region Getters and Setters

        /// <summary>
        /// False when no pool is assigned, even if effects were running.
        /// </summary>
        public bool animationsActive
        {
            get { return objectiveFlyUpPool != null && objectiveFlyUpPool.animationsActive; }
        }

        #endregion

        /// <summary>
        /// A null list changes nothing. Each entry is matched against existing views by its
        /// objectives list, so repeated updates reuse the same icon.
        /// </summary>
        public void UpdateProgressViews(IList<ObjectiveProgress> progress, bool animated)
        {
            if (progress != null)
            {
                foreach (var objective in progress)
                {
                    AddOrUpdateIcon(objective.objectives, objective.target, objective.collected, objective.isComplete, hideAmountLabel, animated);
                }
            }
        }

        /// <summary>
        /// Runs as a coroutine on this component, so several scored items can animate at the same
        /// time.
        /// </summary>
        public void CountDownObjective(ObjectiveScored objectiveScored)
        {
            StartCoroutine(RunCountDownObjectiveEffect(objectiveScored));
        }

        public void CleanUp()
        {
            if(objectiveFlyUpPool != null)
            {
                objectiveFlyUpPool.CleanUp();
            }
        }

        #region Helper

        private System.Collections.IEnumerator RunCountDownObjectiveEffect(ObjectiveScored objectiveScored)
        {
            var objectiveView = GetObjectiveView(objectiveScored);
            if (objectiveView == null)
            {
                // An unmatched objective only logs a warning. No effect runs and no event fires.
                Log.Warning("COULD NOT FIND OBJECTIVE VIEW FOR OBJECTIVE " + objectiveScored.itemType.ToString().ToLower(), string.Empty);
                yield break;
            }

            // An objective already showing its checkmark gets no further effect or event.
            if (objectiveView.IsCheckmarkVisible())
            {
                yield break;
            }

            // Later effects last longer by the number already flying. For example, a duration of
            // 1.0, an offset of 0.2 and 3 active gives 1.6 seconds.
            var activeAnimations = objectiveFlyUpPool != null ? objectiveFlyUpPool.amountActiveAnimations : 0;
            var effectDuration = objectiveScored.objectiveFlyUpDuration + activeAnimations * objectiveScored.objectiveFlyUpOffset;
            var targetPos = GetTargetPosition(objectiveView);
            // The fly-up sprite needs both a pool and the flyUp flag. The begin event and the
            // later view update happen either way.
            if (objectiveFlyUpPool != null && objectiveScored.flyUp)
            {
                objectiveFlyUpPool.CreateItemFlyUpEffect(objectiveScored, targetPos, effectDuration);
            }

            _onObjectiveFlyUpBegin();

            // Resumes 0.1 seconds before the effect's full duration, so 1.6 seconds waits 1.5.
            yield return new WaitForSeconds(effectDuration - 0.1f);

            // Exactly one of the two events fires. onObjectiveCompleted fires only when the target
            // is reached and no checkmark is visible yet.
            var objectiveCompleted = objectiveScored.collected >= objectiveScored.target;
            if (objectiveCompleted && !objectiveView.IsCheckmarkVisible())
            {
                _onObjectiveCompleted();

            }
            else
            {
                _onObjectiveFlyUpEnd();
            }


            // The checkmark and failed icon change only when UpdateValueAnimated returns true.
            if (objectiveView.UpdateValueAnimated(objectiveScored.target, objectiveScored.collected))
            {
                objectiveView.SetCheckmarkVisible(objectiveCompleted);

                objectiveView.SetObjectiveFailedVisible(showObjectiveFailedIcon && !objectiveCompleted);
            }
        }

        /// <summary>
        /// Turns a scored item into the id string that views contain. Colors map through
        /// colors.GetSpriteId, items use their lowercased enum name, and Score uses "score". Any
        /// other type returns null.
        /// </summary>
        private ObjectiveView GetObjectiveView(ObjectiveScored objectiveScored)
        {
            ObjectiveView objectiveView = null;
            switch (objectiveScored.objectiveType)
            {
                case ObjectiveScored.Type.Color:
                    var colorObjectiveType = colors.GetSpriteId(objectiveScored.color);
                    objectiveView = GetObjectiveView((objView) => objView.ContainsItem(colorObjectiveType));
                    break;
                case ObjectiveScored.Type.Item:
                    var itemObjectiveType = objectiveScored.itemType.ToString().ToLower();
                    objectiveView = GetObjectiveView((objView) => objView.ContainsItem(itemObjectiveType));
                    break;
                case ObjectiveScored.Type.Score:
                    var scoreObjectiveType = objectiveScored.objectiveType.ToString().ToLower();
                    objectiveView = GetObjectiveView((objView) => objView.ContainsItem(scoreObjectiveType));
                    break;
            }
            return objectiveView;
        }

      

        /// <summary>
        /// Returns the screen point of the view's transform origin as seen by the camera tagged
        /// UICamera. That camera must exist at the first call.
        /// </summary>
        private Vector2 GetTargetPosition(ObjectiveView objectiveView)
        {
            if (_uiCamera == null)
            {
                _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            }

            var objectiveViewScreenCoordinates = RectTransformUtility.WorldToScreenPoint(_uiCamera, objectiveView.transform.TransformPoint(Vector3.zero));
            return objectiveViewScreenCoordinates;
        }

        /// <summary>
        /// Matches views with DoesMatchItems on the whole icon list and creates one when none
        /// matches. The hideAmountLabel parameter shadows the property of the same name.
        /// </summary>
        private void AddOrUpdateIcon(IList<string> iconNames, int target, int collected, bool objectiveReached, bool hideAmountLabel, bool animated)
        {
            var objectiveView = GetObjectiveView((objView) => objView.DoesMatchItems(iconNames));
            if (objectiveView == null)
            {
                objectiveView = CreateObjectiveView(iconNames);
            }

            objectiveView.hideAmountLabel = hideAmountLabel;
            objectiveView.SetValue(target, collected, animated);
            objectiveView.SetCheckmarkVisible(objectiveReached);
            objectiveView.SetObjectiveFailedVisible(showObjectiveFailedIcon && !objectiveReached);
        }

        private ObjectiveView CreateObjectiveView(IList<string> iconNames)
        {
            var instance = Instantiate(objectiveIconPrefab);
            // Passing false keeps the prefab's local layout values under this parent.
            instance.transform.SetParent(gameObject.transform, false);

            var objectiveView = instance.GetComponent<ObjectiveView>();
            objectiveView.CreateIcons(iconNames);
            _objectiveViews.Add(objectiveView);
            return objectiveView;
        }

        /// <summary>
        /// Linear search that returns the first view accepted by the validator, or null.
        /// </summary>
        private ObjectiveView GetObjectiveView(Func<ObjectiveView, bool> validator)
        {
            for (var i = 0; i < _objectiveViews.Count; i++)
            {
                var objectiveView = _objectiveViews[i];
                if (validator(objectiveView)) return objectiveView;
            }
            return null;
        }

        private void OnDestroy()
        {
            objectiveIconPrefab = null;
        }

        #endregion

    }
}
