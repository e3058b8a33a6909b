// Stand-in for Unity: the UI event system's handler interfaces, pointer data, and ExecuteEvents calling handlers on a GameObject.
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		/// <summary>Enabled and on an active object.</summary>
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public abstract class BaseRaycaster : UIBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public int pixelDragThreshold { get; set; } = 10;
	}

	public class BaseEventData { }

	/// <summary>Where a pointer is (position), where it went down (pressPosition), and how far it moved since the last event (delta), in screen pixels.</summary>
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; }
		public Vector2 pressPosition { get; }
		public Vector2 delta { get; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { }
	public interface IPointerUpHandler : IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { }
	public interface IEndDragHandler : IEventSystemHandler { }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>Calls functor on each component of target that is a T (scripts only if enabled); true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			var handlers = target.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList();
			foreach (var h in handlers) functor(h, eventData);
			return handlers.Count > 0;
		}
	}
}
