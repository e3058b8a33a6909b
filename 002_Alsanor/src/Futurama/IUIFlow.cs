/*
 * Updateable UI flow config: screens keyed by string, transitions, a default final state, stack
 * state, root views and an auto-transition flag. Add takes more JSON data, and lookups map prefab
 * ids, event ids and screen ids.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IUIFlow : IUpdateable
    {
        IDictionary<string, UIScreen> screens { get; }
        IList<UITransition> transitions { get; }

        string defaultFinalState { get; }

        /// <summary>
        /// screenStack is a single settable string, while screenStackHistory is a read-only list of
        /// strings.
        /// </summary>
        string screenStack { get; set; }

        List<string> screenStackHistory { get; }

        IUIRootView[] uiRootViews { get; set; }

        bool autoTransitionsEnabled { get; set; }

        string GetScreenId(string prefabId);
        string GetEventFinalState(string eventId);
        UIFlow.ViewState GetViewState(string screenId);

        void Add(JSONNode data);

        IUIRootView GetRootView(UIScreenTypeId type);
    }
}
