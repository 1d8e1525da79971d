// java.util.Vector of the framework, generic and raw. Both views share one element list:
// a Vector<T> converts to a raw Vector (and back with a cast) without copying, and == compares the list they hold.
using System;
using System.Collections;
using System.Collections.Generic;

namespace java.util
{
	public class Vector<T> : IEnumerable<T>
	{
		internal List<object> list_;
		internal Vector raw_;

		public Vector() { list_ = new List<object>(); }
		public Vector(int capacity) { list_ = new List<object>(capacity); }
		public Vector(int capacity, int increment) : this(capacity) { }
		internal Vector(List<object> list) { list_ = list; }

		public int Size() { return list_.Count; }
		public T ElementAt(int index) { return (T)list_[index]; }
		public T FirstElement() { return (T)list_[0]; }
		public T LastElement() { return (T)list_[list_.Count - 1]; }
		public void AddElement(T obj) { list_.Add(obj); }
		public bool Add(T obj) { list_.Add(obj); return true; }
		public void InsertElementAt(T obj, int index) { list_.Insert(index, obj); }
		public void SetElementAt(T obj, int index) { list_[index] = obj; }
		public void RemoveElementAt(int index) { list_.RemoveAt(index); }
		public bool RemoveElement(object obj) { return list_.Remove(obj); }
		public void RemoveAllElements() { list_.Clear(); }
		public void Clear() { list_.Clear(); }
		public bool Contains(object obj) { return list_.Contains(obj); }
		public int IndexOf(object obj) { return list_.IndexOf(obj); }

		public IEnumerator<T> GetEnumerator() { foreach (object o in list_) yield return (T)o; }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public static implicit operator Vector(Vector<T> v)
		{
			if (ReferenceEquals(v, null)) return null;
			if (v.raw_ == null) v.raw_ = new Vector(v.list_, v);
			return v.raw_;
		}
		public static explicit operator Vector<T>(Vector v)
		{
			if (ReferenceEquals(v, null)) return null;
			if (v.typed_ is Vector<T> t) return t;
			return new Vector<T>(v.list_) { raw_ = v };
		}
		public static bool operator ==(Vector<T> a, Vector b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, null) && ReferenceEquals(b, null);
			return a.list_ == b.list_;
		}
		public static bool operator !=(Vector<T> a, Vector b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return list_.GetHashCode(); }
	}

	public class Vector : Vector<object>
	{
		internal object typed_;

		public Vector() { }
		public Vector(int capacity) : base(capacity) { }
		public Vector(int capacity, int increment) : base(capacity) { }
		internal Vector(List<object> list, object typed) : base(list) { typed_ = typed; }
	}
}
