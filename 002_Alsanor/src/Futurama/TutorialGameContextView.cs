/*
 * Scene context view for the tutorial game. It creates a TutorialGameContext and exposes the
 * tutorial view assigned to it. It shows or hides itself by toggling the camera container, and on
 * destroy empties the prefab pools and cache.
 */
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public class TutorialGameContextView : ContextView, IContextView, ITutorialGameContextView
    {
        public TutorialView thisTutorialView;

        public UnityEngine.GameObject cameraContainer;

        public ITutorialView tutorialView
        {
            get { return thisTutorialView; }
        }

        public void SetVisibility(bool visible)
        {
            cameraContainer.SetActive(visible);
        }

        public override void ContextStarted()
        {
        }

        public override IFuturamaContext GetContext()
        {
            // Builds a new context on each call rather than keeping one.
            return new TutorialGameContext(this);
        }

        public IUIRootView GetUIRootView(UIScreenTypeId type)
        {
            // Returns the first root view of the given type, or null if none matches; with two
            // roots of that type, the earlier one wins.
            IUIRootView view = null;
            var uiRootViews = GetUIRootViews();
            foreach (var rootView in uiRootViews)
            {
                if (rootView.rootType != type)
                {
                    continue;
                }
                view = rootView;
                break;
            }

            return view;
        }

        protected override void OnDestroy()
        {
            // The services object is found by tag; if no object has the tag, clearing is skipped.
            var servicesGO = UnityEngine.GameObject.FindGameObjectWithTag("Services");
            // Unity's implicit bool is false for both a null and a destroyed GameObject.
            if (servicesGO)
            {
                var prefabService = servicesGO.GetComponent<PrefabService>();
                prefabService.ClearAllPools();
                prefabService.ClearPrefabCache();
            }
        }
    }
}
