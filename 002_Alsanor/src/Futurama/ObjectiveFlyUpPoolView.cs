/*
 * Pools ObjectiveFlyUp instances. Inactive ones wait on a stack, and running ones sit in a list.
 * Start prefills the stack. CreateItemFlyUpEffect pops or instantiates an instance, starts its
 * flight and tracks it as active. Each instance reports back through OnObjectiveFlyUpCleanUp when
 * its tween completes, and is then deactivated and pushed back. CleanUp sets a flag that makes
 * those reports do nothing, then destroys every pooled and active instance. The GameObject's name
 * is kept showing the pooled count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public class ObjectiveFlyUpPoolView : MonoBehaviour 
    {
        public GameObject objectiveFlyUpPrefab;
        public int amountPrefill;

        public SpriteTool spriteTool = new SpriteTool();

        /// <summary>
        /// Inactive instances. The most recently returned one is reused first.
        /// </summary>
        private readonly Stack<ObjectiveFlyUp> _objectiveFlyUpPool = new Stack<ObjectiveFlyUp>(); 
        /// <summary>
        /// Its count drives animationsActive and amountActiveAnimations, which the collection view
        /// uses to stagger durations.
        /// </summary>
        private readonly List<ObjectiveFlyUp> _activeObjectiveFlyUps = new List<ObjectiveFlyUp>();
        /// <summary>
        /// Set by CleanUp and never cleared here, so completions after it stop returning instances
        /// to the pool.
        /// </summary>
        private bool _shouldCleanUp;

        private string _baseName;

        #region Getters and Setters

        public bool animationsActive
        {
           get { return _activeObjectiveFlyUps.Count > 0; }
        }

        public int amountActiveAnimations 
        {
           get { return _activeObjectiveFlyUps.Count; }
        }

        #endregion

        public void CreateItemFlyUpEffect(ObjectiveScored objectiveScored, Vector2 targetPosition, float duration)
        {
            ObjectiveFlyUp objectiveFlyUp;
            // An empty pool grows by one new instance. It joins the pool only after its first
            // flight completes.
            if ( _objectiveFlyUpPool.Count == 0 )
            {
                objectiveFlyUp = CreateNewFlyUpItemInstance();
                RefreshGameObjectName();
            }
            else 
            {
                objectiveFlyUp = _objectiveFlyUpPool.Pop();
                objectiveFlyUp.gameObject.SetActive(true);
            }

            var sourcePos = new Vector2(objectiveScored.startPosition.x, objectiveScored.startPosition.y);
            var spriteId = spriteTool.GetSpriteId(objectiveScored);
            var rotation = Quaternion.identity;
            // Rotation is copied only when the item view's exact type is ComponentView. Subclasses
            // do not match GetType() and keep the identity rotation.
            if(objectiveScored.itemView != null)
            {
                // set target rotation
                if(objectiveScored.itemView.GetType() == typeof(ComponentView))
                {
                    rotation = (objectiveScored.itemView as ComponentView).transform.rotation;
                }
            }

            // Passes the pool's own callback, so the instance comes back here instead of
            // destroying itself.
            objectiveFlyUp.Init(spriteId, rotation, sourcePos, targetPosition, objectiveScored.delay, duration, OnObjectiveFlyUpCleanUp);
            _activeObjectiveFlyUps.Add(objectiveFlyUp);
        }

        public void CleanUp()
        {
            _shouldCleanUp = true;
            // Unity's overloaded bool check skips the cleanup once this component has been
            // destroyed.
            if(this)
            {
                if(_objectiveFlyUpPool != null)
                {
                    foreach (var objFlyUp in _objectiveFlyUpPool)
                    {
                        if (objFlyUp)
                        {
                            GameObject.Destroy(objFlyUp.gameObject);
                        }
                    }
                    _objectiveFlyUpPool.Clear();
                }

                if (_activeObjectiveFlyUps != null)

                {
                    foreach (var objFlyUp in _activeObjectiveFlyUps)
                    {
                        if (objFlyUp)
                        {
                            if (objFlyUp.tween != null)
                            {
                                // Kill(false) stops the tween without completing it, so OnComplete
                                // and the return to the pool do not run.
                                objFlyUp.tween.Kill(false);
                            }
                            GameObject.Destroy(objFlyUp.gameObject);
                        }
                    }
                    _activeObjectiveFlyUps.Clear();
                }
            }
        }

        private void Awake()
        {
            // The name is captured before RefreshGameObjectName starts appending counts to it.
            _baseName = name;
        }

        private void Start () 
        {
            // Prefilled instances are created inactive and pushed. The name is not refreshed until
            // the first create or return.
            for (var i = 0; i < amountPrefill; i++) 
            {
                var instance= CreateNewFlyUpItemInstance();
                _objectiveFlyUpPool.Push(instance);
                instance.gameObject.SetActive(false);
            }
        }

        private ObjectiveFlyUp CreateNewFlyUpItemInstance()
        {
            var instance = Instantiate(objectiveFlyUpPrefab);
            // Parented under the pool, then reset to the pool's origin at unit scale.
            instance.transform.SetParent(transform);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            
            var objectiveFlyUp = instance.GetComponent<ObjectiveFlyUp>();
            return objectiveFlyUp;
        }

        private void OnObjectiveFlyUpCleanUp(ObjectiveFlyUp flyUp)
        {
            // Before CleanUp, the finished instance moves from the active list to the stack and is
            // deactivated until it is reused.
            if (!_shouldCleanUp)
            {
                _activeObjectiveFlyUps.Remove(flyUp);
                _objectiveFlyUpPool.Push(flyUp);
				
                flyUp.gameObject.SetActive(false);
                RefreshGameObjectName();
            }
 
        }

        private void OnDestroy()
        {
            objectiveFlyUpPrefab = null;

            // Destroying the pool also destroys every instance it still tracks.
            CleanUp();
        }

        private void RefreshGameObjectName()
        {
            // With a base name of Pool and three idle instances, this gives "Pool (3 pooled)".
            name = _baseName + " (" + _objectiveFlyUpPool.Count + " pooled)";
        }
    }
}
