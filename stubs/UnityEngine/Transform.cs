// Stand-in for UnityEngine.Transform (Unity engine): parent/children, lookup by name or path (a
// missing child is made blank, as a scene would hold it), and plain stored positions, scale and
// rotation (world position = local position plus the parents'; no matrices).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTr is null ? localPosition : parentTr.position + localPosition; }
			set { localPosition = parentTr is null ? value : value - parentTr.position; }
		}

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while( t.parentTr is not null ) t = t.parentTr;
				return t;
			}
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if( ReferenceEquals(p, parentTr) ) return;
			Vector3 world = position;
			Engine.Reparent(this, p);
			if( worldPositionStays ) position = world;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// Finds a child by name or by path "a/b"; every missing part is made as a blank active child.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach( string part in name.Split('/') )
			{
				if( part.Length == 0 ) continue;
				Transform next = t.Child(part);
				if( next is null ) next = Engine.MakeChild(t, part).transform;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		internal Transform Child(string part)
		{
			foreach( Transform c in children )
				if( !c.destroyed && c.owner.name == part ) return c;
			return null;
		}
	}
}
