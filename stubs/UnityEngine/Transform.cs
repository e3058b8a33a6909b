// Stand-in for Unity: position, rotation and scale in a parent/child hierarchy (Transform), and the UI's RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		/// <summary>World position.</summary>
		public Vector3 position
		{
			get { return ReferenceEquals(_parent, null) ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value); }
		}

		/// <summary>World rotation.</summary>
		public Quaternion rotation
		{
			get { return ReferenceEquals(_parent, null) ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = ReferenceEquals(_parent, null) ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>The object's x axis in world space.</summary>
		public Vector3 right => rotation * Vector3.right;

		Vector3 lossyScale => ReferenceEquals(_parent, null) ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		/// <summary>A point from this object's space into world space.</summary>
		public Vector3 TransformPoint(Vector3 position)
		{
			var p = _localRotation * Vector3.Scale(_localScale, position) + _localPosition;
			return ReferenceEquals(_parent, null) ? p : _parent.TransformPoint(p);
		}

		/// <summary>A world point into this object's space (a zero scale axis gives 0).</summary>
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			var p = ReferenceEquals(_parent, null) ? position : _parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return Divide(p, _localScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

		/// <summary>Turns about axis in its own space (the only Space here).</summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) => _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public Transform root => ReferenceEquals(_parent, null) ? this : _parent.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent) => SetParent(parent, true);

		/// <summary>
		/// Moves this object under parent (null: to the root) as its last child, keeping its world position, rotation
		/// and scale if asked; scripts below get OnEnable/OnDisable as the move changes whether they are active.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (var t = parent; !ReferenceEquals(t, null); t = t._parent)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own children.");
					return;
				}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Detach();
			_parent = parent;
			if (!ReferenceEquals(parent, null)) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				_localScale = ReferenceEquals(parent, null) ? scale : Divide(scale, parent.lossyScale);
			}
			if (go != null) GameObject.Refresh(go);
		}

		internal void Detach()
		{
			if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
			_parent = null;
		}

		public void DetachChildren()
		{
			foreach (var child in children.ToArray()) child.SetParent(null);
		}

		public void SetAsFirstSibling() => MoveInParent(0);

		public void SetAsLastSibling() => MoveInParent(int.MaxValue);

		void MoveInParent(int index)
		{
			if (ReferenceEquals(_parent, null)) return;
			_parent.children.Remove(this);
			_parent.children.Insert(System.Math.Min(index, _parent.children.Count), this);
		}

		/// <summary>The child of that name (inactive ones too); "a/b" goes down through a child a.</summary>
		public Transform FindChild(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (ReferenceEquals(t, null)) return null;
			}
			return t;
		}

		/// <summary>The children in order, read by index as the loop goes.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		/// <summary>Takes over the place of the Transform a RectTransform replaces: its values, parent and children.</summary>
		internal void TakePlaceOf(Transform old)
		{
			_localPosition = old._localPosition;
			_localRotation = old._localRotation;
			_localScale = old._localScale;
			_parent = old._parent;
			if (!ReferenceEquals(_parent, null)) _parent.children[_parent.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (var c in children) c._parent = this;
			old.children.Clear();
			old._parent = null;
			old.destroyed = true;
		}
	}

	/// <summary>
	/// A UI element's Transform. Its anchors are taken to sit at one point of the parent, so anchoredPosition is
	/// localPosition's x and y, and rect is sizeDelta placed around the pivot.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchorMin { get; set; }

		public Vector2 anchorMax { get; set; }

		public Vector2 offsetMin { get; set; }

		public Vector2 offsetMax { get; set; }

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}

	/// <summary>Screen points of world positions, through a camera.</summary>
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
			cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
	}
}
