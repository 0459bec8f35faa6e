// Stand-in for UnityEngine.Object (Unity engine): base of every engine object, with Unity's null
// rule (a destroyed object compares equal to null), Instantiate, Destroy, DontDestroyOnLoad and
// FindObjectOfType.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		/// <summary>
		/// Ids here count up from 1 in creation order; in Unity, objects made at runtime get
		/// negative instance ids.
		/// </summary>
		internal readonly int instanceId = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if( xn || yn ) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if( other is Object o ) return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }

		public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjectOfType(typeof(T)); }
	}
}
