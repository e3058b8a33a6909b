// Stand-in for Unity: the copying behind Instantiate — a GameObject tree with its components, their serialized fields carried over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies as Unity's serialization does: a script keeps its public and [SerializeField] fields (not [NonSerialized],
	/// static, const or readonly ones), the rest start as a new instance has them; the engine's own components
	/// (namespaces UnityEngine* and TMPro) keep every field. References to objects inside the copied tree point at
	/// the copies; arrays, lists and [Serializable] classes are copied deeply; other references are shared.
	/// </summary>
	internal static class Cloning
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var pairs = new List<(Component from, Component to)>();
			var copy = Build(source, null, map, pairs);
			foreach (var (from, to) in pairs)
				if (!(from is Transform)) CopyFields(from, to, map);
			return copy;
		}

		static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			copy.SetActiveQuiet(source.activeSelf);
			var st = source.transform;
			if (st is RectTransform srt)
			{
				var rt = copy.AddComponent<RectTransform>();
				rt.sizeDelta = srt.sizeDelta;
				rt.pivot = srt.pivot;
			}
			var t = copy.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (!ReferenceEquals(parent, null))
			{
				t._parent = parent;
				parent.children.Add(t);
			}
			map[st] = t;
			foreach (var c in source.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
				pairs.Add((c, cc));
			}
			foreach (var child in st.children.ToArray()) Build(child.go, t, map, pairs);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour) || type == typeof(Component)) continue;
				bool engine = type.Namespace != null && (type.Namespace.StartsWith("UnityEngine") || type.Namespace.StartsWith("TMPro"));
				foreach (var f in type.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (engine || (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
						f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
			}
		}

		/// <summary>A field type Unity saves: plain values, strings, engine objects, arrays and lists of these, [Serializable] classes.</summary>
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t));
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 10) return value;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (value is Array array)
			{
				var result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(Copy(item, map, depth + 1));
				return list;
			}
			if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dictionary) copy[e.Key] = Copy(e.Value, map, depth + 1);
				return copy;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
