/*
 * Holds a JSON array's elements in a List in the order they were added. The indexer setter, Add
 * and the interface Insert store a null as a JSON null node, so no element is ever null. The other
 * IList and ICollection members, reached only through the interfaces, pass straight through to the
 * List.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// A JSON array: its elements in order. Enumerates as JSONNode and can stand wherever an
	/// IList&lt;JSONNode&gt; is taken.
	/// </summary>
	public class JSONArray : JSONNode, IList<JSONNode>
	{
		private readonly List<JSONNode> _elements = new List<JSONNode>();

		public JSONNode this[int index]
		{
			get { return _elements[index]; }
			// JSONNodeConverter.WriteJson reads .Value off each element, so keeping elements
			// non-null lets a nulled slot be written as JSON null.
			set { _elements[index] = value ?? new JSONNode(null); }
		}

		public int Count
		{
			get { return _elements.Count; }
		}

		/// <summary>
		/// Appends node; a null is kept as a JSON null.
		/// </summary>
		public void Add(JSONNode node)
		{
			_elements.Add(node ?? new JSONNode(null));
		}

		/// <summary>
		/// This public overload returns the List's struct enumerator, so a foreach over a JSONArray
		/// does not box it.
		/// </summary>
		public List<JSONNode>.Enumerator GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		IEnumerator<JSONNode> IEnumerable<JSONNode>.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		/// <summary>
		/// Plain nodes and arrays do not override Equals, so they are matched by instance, not by
		/// equal value.
		/// </summary>
		int IList<JSONNode>.IndexOf(JSONNode item)
		{
			return _elements.IndexOf(item);
		}

		void IList<JSONNode>.Insert(int index, JSONNode item)
		{
			_elements.Insert(index, item ?? new JSONNode(null));
		}

		void IList<JSONNode>.RemoveAt(int index)
		{
			_elements.RemoveAt(index);
		}

		bool ICollection<JSONNode>.Remove(JSONNode item)
		{
			return _elements.Remove(item);
		}

		void ICollection<JSONNode>.Clear()
		{
			_elements.Clear();
		}

		bool ICollection<JSONNode>.Contains(JSONNode item)
		{
			return _elements.Contains(item);
		}

		void ICollection<JSONNode>.CopyTo(JSONNode[] array, int arrayIndex)
		{
			_elements.CopyTo(array, arrayIndex);
		}

		bool ICollection<JSONNode>.IsReadOnly
		{
			get { return false; }
		}
	}
}
