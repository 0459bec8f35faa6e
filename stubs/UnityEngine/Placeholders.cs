// Stand-in for what a Unity scene or prefab would hold (not a Unity type): when a behaviour is
// added to a live object, when a scene's builder returns, when a copy is instantiated and at the
// latest before Awake, each of its null serialized fields of type GameObject, Transform or an
// engine/library component gets a blank child object named after the field (holding that
// component). Fields of the game's own script types, arrays and lists are left to the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		internal static void Fill(MonoBehaviour mb)
		{
			if( mb.destroyed || mb.owner is null || mb.owner.isAsset || mb.placeholdersFilled ) return;
			mb.placeholdersFilled = true;
			foreach( FieldInfo f in Fields(mb.GetType()) )
			{
				if( f.GetValue(mb) is not null ) continue;
				Transform child = mb.transform.Child(f.Name) ?? Engine.MakeChild(mb.transform, f.Name).transform;
				object value;
				if( f.FieldType == typeof(GameObject) ) value = child.owner;
				else if( f.FieldType == typeof(Transform) ) value = child;
				else value = child.owner.GetComponent(f.FieldType);
				f.SetValue(mb, value);
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			if( cache.TryGetValue(type, out FieldInfo[] found) ) return found;
			var list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for( Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType )
			{
				foreach( FieldInfo f in t.GetFields(flags) )
				{
					bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true);
					if( serialized && !f.IsInitOnly && Fillable(f.FieldType) ) list.Add(f);
				}
			}
			found = list.ToArray();
			cache[type] = found;
			return found;
		}

		static bool Fillable(Type t)
		{
			if( t == typeof(GameObject) || t == typeof(Transform) ) return true;
			return typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract
				&& !t.ContainsGenericParameters && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}
	}
}
