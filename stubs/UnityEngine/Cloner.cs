// Stand-in for Unity's Object.Instantiate (not a public Unity type): deep copy of a GameObject
// hierarchy and its components, every instance field copied by reflection, references into the
// copied hierarchy remapped to the copies; the copy is live in the current scene and wakes up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if( original is null || original.destroyed ) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.owner;
			if( src is null )
			{
				// Other objects get a member-by-member copy of all their fields here, sharing the
				// objects they reference, unlike Unity, which copies their serialized data.
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			foreach( (Component from, Component to) in pairs ) CopyFields(from, to, map);
			foreach( (Component _, Component to) in pairs )
				if( to is MonoBehaviour mb ) Engine.RegisterBehaviour(mb);
			Engine.FillTree(root);
			Engine.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name);
			go.selfActive = src.selfActive;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localScale = src.transform.localScale;
			t.localRotation = src.transform.localRotation;
			if( parent is not null )
			{
				t.parentTr = parent;
				parent.children.Add(t);
			}
			foreach( Component c in src.components )
			{
				if( c is Transform || c.destroyed ) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.owner = go;
				go.components.Add(d);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach( Transform child in src.transform.children )
				if( !child.destroyed ) CopyTree(child.owner, t, map, pairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Every instance field is copied here, private non-serialized ones too, whereas Unity
			// copies only serialized fields and leaves the rest at their constructed values; an
			// object of a plain [Serializable] class in a field, array or list is shared with the
			// original here, where Unity's serialization gives the copy its own.
			foreach( FieldInfo f in Fields(from.GetType()) )
			{
				object value = f.GetValue(from);
				if( !Copies(f.FieldType, value) ) continue;
				f.SetValue(to, Remap(value, map));
			}
		}

		/// Values Unity would not carry into a copy keep the copy's own (constructed) value: events
		/// and delegates, coroutine handles and collections other than arrays and lists.
		static bool Copies(Type fieldType, object value)
		{
			if( value is null ) return !typeof(Delegate).IsAssignableFrom(fieldType);
			if( value is Delegate || value is YieldInstruction || value is IEnumerator ) return false;
			if( value is Array || value is string || value is Object ) return true;
			if( value is ICollection || value is IDictionary ) return IsList(value.GetType());
			return true;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Remap(object value, Dictionary<object, object> map)
		{
			switch( value )
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case Array a:
					{
						var copy = (Array)a.Clone();
						if( a.Rank == 1 )
							for( int i = 0; i < copy.Length; i++ ) copy.SetValue(RemapItem(copy.GetValue(i), map), i);
						return copy;
					}
				case IList list when IsList(value.GetType()):
					{
						var copy = (IList)Activator.CreateInstance(value.GetType());
						foreach( object item in list ) copy.Add(RemapItem(item, map));
						return copy;
					}
			}
			return value;
		}

		static object RemapItem(object item, Dictionary<object, object> map)
		{
			return item is Object o && map.TryGetValue(o, out object m) ? m : item;
		}

		/// Instance fields of the component's own classes, plus Behaviour's enabled flag; not the
		/// engine's bookkeeping in Object, Component and MonoBehaviour.
		static FieldInfo[] Fields(Type type)
		{
			lock( fieldCache )
			{
				if( fieldCache.TryGetValue(type, out FieldInfo[] found) ) return found;
				var list = new List<FieldInfo>();
				for( Type t = type; t is not null && t != typeof(Component) && t != typeof(Object); t = t.BaseType )
				{
					if( t == typeof(MonoBehaviour) ) continue;
					list.AddRange(t.GetFields(Flags));
				}
				found = list.ToArray();
				fieldCache[type] = found;
				return found;
			}
		}
	}
}
