// Stand-in for the Unity engine's script messaging (not a public Unity type): finds message methods
// (Awake, Update, OnClick, ...) by name at any access level, cached per type, and calls them inside
// the engine's task context; an exception is printed and recorded, as Unity logs it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal enum Kind { Update, LateUpdate, OnGUI }

		internal sealed class Handlers
		{
			public Action[] byKind = new Action[3];
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly string[] kindNames = { "Update", "LateUpdate", "OnGUI" };

		/// Every method of that name on the type and its bases (down to MonoBehaviour), most derived
		/// first; a base method that a derived one overrides is left out.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			lock( cache )
			{
				if( cache.TryGetValue((type, name), out MethodInfo[] found) ) return found;
				var list = new List<MethodInfo>();
				for( Type t = type; t is not null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType )
				{
					foreach( MethodInfo m in t.GetMethods(Flags) )
					{
						if( m.Name != name || m.IsGenericMethodDefinition ) continue;
						if( list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(x, m)) ) continue;
						list.Add(m);
					}
				}
				found = list.ToArray();
				cache[(type, name)] = found;
				return found;
			}
		}

		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if( pa.Length != pb.Length ) return false;
			for( int i = 0; i < pa.Length; i++ ) if( pa[i].ParameterType != pb[i].ParameterType ) return false;
			return true;
		}

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			foreach( MethodInfo m in Methods(type, name) )
				if( m.GetParameters().Length == argCount ) return m;
			return null;
		}

		static MethodInfo FindFor(Type type, string name, object arg)
		{
			foreach( MethodInfo m in Methods(type, name) )
			{
				ParameterInfo[] p = m.GetParameters();
				if( p.Length != 1 ) continue;
				Type pt = p[0].ParameterType;
				if( arg is null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg) ) return m;
			}
			return null;
		}

		/// Calls the message if the behaviour has it (with exactly these arguments); returns its result.
		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = args.Length == 1 ? FindFor(mb.GetType(), name, args[0]) : Find(mb.GetType(), name, args.Length);
			if( m is null ) return null;
			return Invoke(mb, m, args);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			object result = null;
			Engine.InContext(() =>
			{
				try { result = m.Invoke(target, args); }
				catch( Exception e ) { Engine.ReportException(e); }
			});
			return result;
		}

		internal static Action Handler(MonoBehaviour mb, Kind kind)
		{
			if( mb.handlers is null )
			{
				mb.handlers = new Handlers();
				for( int i = 0; i < 3; i++ )
				{
					MethodInfo m = Find(mb.GetType(), kindNames[i], 0);
					if( m is null ) continue;
					if( m.ReturnType == typeof(void) ) mb.handlers.byKind[i] = (Action)m.CreateDelegate(typeof(Action), mb);
					else mb.handlers.byKind[i] = () => m.Invoke(mb, null);
				}
			}
			return mb.handlers.byKind[(int)kind];
		}

		internal static void Run(Action handler)
		{
			try { handler(); }
			catch( Exception e ) { Engine.ReportException(e); }
		}

		/// GameObject.SendMessage: calls the method on every MonoBehaviour of the object.
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if( go is null || go.destroyed ) return;
			bool received = false;
			foreach( Component c in go.components.ToArray() )
			{
				if( c is not MonoBehaviour mb || mb.destroyed ) continue;
				MethodInfo m = hasValue ? FindFor(mb.GetType(), name, value) : null;
				if( m is not null ) { received = true; Invoke(mb, m, new[] { value }); continue; }
				m = Find(mb.GetType(), name, 0);
				if( m is not null ) { received = true; Invoke(mb, m, Array.Empty<object>()); continue; }
				if( Methods(mb.GetType(), name).Length > 0 )
				{
					received = true;
					Engine.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
						+ (hasValue ? ": the argument does not match." : ": calling function " + name + " with no parameters but the function requires 1."));
				}
			}
			if( !received && options == SendMessageOptions.RequireReceiver )
				Engine.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
