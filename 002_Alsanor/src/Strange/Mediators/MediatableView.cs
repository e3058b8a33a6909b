using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Base of the views that get mediators. Mediate(view) asks for a view to be mediated: a
	/// mediator listening to mediate takes the request; without one it goes up to the nearest
	/// mediatable view above this one; with none above it waits until a mediator listens.
	/// </summary>
	public class MediatableView : MonoBehaviour, IMediatableView
	{
		private Action<IMediatableView> _mediate;
		private readonly List<IMediatableView> _pendingViews = new List<IMediatableView>();
		private bool _removed;

		public event Action<IMediatableView> mediate
		{
			add
			{
				_mediate += value;
				var pending = _pendingViews.ToArray();
				_pendingViews.Clear();
				foreach (var view in pending)
				{
					Mediate(view);
				}
			}
			remove
			{
				_mediate -= value;
			}
		}

		public event Action cleanUp;

		public string viewId { get; set; }

		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
		}

		/// <summary>
		/// A view destroyed without Remove still takes its mediators with it.
		/// </summary>
		protected virtual void OnDestroy()
		{
			RaiseCleanUp();
		}

		public virtual void Init()
		{
		}

		public void Mediate(IMediatableView view)
		{
			if (_mediate != null)
			{
				_mediate(view);
				return;
			}
			var parent = transform.parent != null ? transform.parent.GetComponentInParent(typeof(IMediatableView)) as IMediatableView : null;
			if (parent != null)
			{
				parent.Mediate(view);
			}
			else if (!_pendingViews.Contains(view))
			{
				_pendingViews.Add(view);
			}
		}

		/// <summary>
		/// Tells the mediators to clean up, then destroys the view's GameObject.
		/// </summary>
		public virtual void Remove()
		{
			RaiseCleanUp();
			Destroy(gameObject);
		}

		/// <summary>
		/// The type mediators are looked up by; the view's own type unless a subclass says otherwise.
		/// </summary>
		public virtual Type GetViewType()
		{
			return GetType();
		}

		/// <summary>
		/// Instantiates the prefab under this view and returns its mediatable view, with the prefab id
		/// as view id. The caller mediates it.
		/// </summary>
		public IMediatableView CreateSubView(string prefabId)
		{
			return ViewUtilitites.InstantiateSubView(prefabId, gameObject);
		}

		private void RaiseCleanUp()
		{
			if (_removed)
			{
				return;
			}
			_removed = true;
			var handler = cleanUp;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
