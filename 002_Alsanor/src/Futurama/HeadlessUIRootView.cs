/*
 * UI root with no screen type and no prefabs. Each read of attachedPrefabs gives a new empty
 * dictionary, so anything added to it is lost. Sub-view creation is only logged and returns null.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class HeadlessUIRootView : IUIRootView
    {
        public UIScreenTypeId rootType { get { return UIScreenTypeId.None; } }

        public IDictionary<string, IMediatableView> attachedPrefabs
        {
            get
            {
                return new Dictionary<string, IMediatableView>();
            }
        }

        public IMediatableView CreateSubView(string prefabId)
        {
            Log.Info("IGNORING SUB VIEW CREATION " + prefabId);
            return null;
        }
    }
}
