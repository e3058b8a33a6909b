using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The board: holds the item views and one touch collider per cell. A press that is released on
	/// its cell is a tap; moving onto another cell starts a drag and reports origin and target once.
	/// </summary>
	public class BoardView : MediatableView, IBoardView, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		/// <summary>
		/// Camera that shows the board; screen positions are turned into board positions with it.
		/// </summary>
		public Camera boardCamera;
		/// <summary>
		/// A press farther than this from every cell centre hits no cell.
		/// </summary>
		public float touchRadius = 60f;

		public event Action<int> onDragStarted = index => { };
		public event Action<int, int> onDragged = (origin, target) => { };
		public event Action<int> onTapped = index => { };

		public bool acceptingInput { get; set; } = true;

		private readonly Dictionary<int, Transform> _touchColliders = new Dictionary<int, Transform>();
		private int _pressedIndex = -1;
		private bool _dragging;

		/// <summary>
		/// Takes the item prefab from the PrefabService and places it on the board, named after the
		/// id; null when the prefab is missing.
		/// </summary>
		public IComponentView CreateViewComponent(string resource, string id = null)
		{
			var services = GameObject.FindGameObjectWithTag("Services");
			var instance = services != null ? services.GetComponent<PrefabService>().GetInstance(resource) : null;
			if (instance == null)
			{
				Log.WarningFormat("BOARD: no prefab {0}", resource);
				return null;
			}
			instance.transform.SetParent(transform);
			if (id != null)
			{
				instance.name = id;
			}
			var view = instance.GetComponent<ComponentView>();
			if (view != null)
			{
				view.prefabId = resource;
			}
			return view;
		}

		public void AddTouchCollider(float x, float y, int index)
		{
			var touch = new GameObject("Touch" + index);
			touch.AddComponent<Collider>();
			touch.transform.SetParent(transform);
			touch.transform.localPosition = new Vector3(x, y, 0f);
			_touchColliders[index] = touch.transform;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_pressedIndex = acceptingInput ? FindIndex(eventData.position) : -1;
			_dragging = false;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (_pressedIndex < 0 || _dragging)
			{
				return;
			}
			int index = FindIndex(eventData.position);
			if (index >= 0 && index != _pressedIndex)
			{
				_dragging = true;
				onDragStarted(_pressedIndex);
				onDragged(_pressedIndex, index);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (_pressedIndex >= 0 && !_dragging && FindIndex(eventData.position) == _pressedIndex)
			{
				onTapped(_pressedIndex);
			}
			_pressedIndex = -1;
			_dragging = false;
		}

		/// <summary>
		/// Index of the touch collider nearest to the screen position, within touchRadius.
		/// </summary>
		private int FindIndex(Vector2 screenPosition)
		{
			Vector3 world = boardCamera != null ? boardCamera.ScreenToWorldPoint(screenPosition) : (Vector3)screenPosition;
			Vector3 local = transform.InverseTransformPoint(world);
			local.z = 0f;
			int nearest = -1;
			float nearestDistance = touchRadius;
			foreach (var touch in _touchColliders)
			{
				float distance = Vector3.Distance(touch.Value.localPosition, local);
				if (distance <= nearestDistance)
				{
					nearest = touch.Key;
					nearestDistance = distance;
				}
			}
			return nearest;
		}
	}
}
