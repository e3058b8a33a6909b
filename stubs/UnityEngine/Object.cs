// Stand-in for Unity: the base of engine objects — names, Instantiate copies, Destroy at the end of the frame, and a destroyed object that compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;

		/// <summary>Set by Destroy: from then on the object equals null and is false in <c>if (obj)</c>.</summary>
		internal bool destroyed;

		/// <summary>A component's name is the name of its GameObject.</summary>
		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : _name; }
			set { if (this is Component c && !ReferenceEquals(c.go, null)) c.go.name = value; else _name = value ?? string.Empty; }
		}

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Destroys the object at the end of the current frame (a GameObject with its components and children).</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) PlayerLoop.toDestroy.Add(obj);
		}

		/// <summary>Destroys the object at once.</summary>
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Transform) Debug.LogError("Destroying the Transform of '" + obj.name + "' is not allowed; destroy the GameObject instead.");
			else if (obj is Component c) c.go.RemoveComponent(c);
			else obj.destroyed = true;
		}

		/// <summary>Scenes are never unloaded here, so every object already survives scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// A copy of a GameObject (or of the GameObject a component sits on, returning the copied component) with all
		/// its components and children, references inside the copied tree pointing at the copies; any other object is
		/// copied field by field. The copy sits at the root, named "(Clone)", and its active scripts get Awake and OnEnable.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component)
			{
				var source = original as GameObject ?? ((Component)(Object)original).go;
				var map = new Dictionary<Object, Object>();
				var copy = Cloning.CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				GameObject.Refresh(copy);
				return (T)map[original];
			}
			var plain = (T)original.MemberwiseClone();
			plain.name = original.name + "(Clone)";
			return plain;
		}

		/// <summary>The first component of type T on an active GameObject, or null.</summary>
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type) => Live(type).FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object => Live(typeof(T)).Cast<T>().ToArray();

		static IEnumerable<Object> Live(Type type)
		{
			foreach (var go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}
}
