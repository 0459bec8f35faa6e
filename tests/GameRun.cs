// One start of the program, in process: the host, the game and the engine stand-in are loaded into
// a fresh AssemblyLoadContext, so every run begins with the static state of a new process. Input
// goes through the host's own commands; results are read back by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	sealed class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) && name.Name != "xunit.core" ? LoadFromAssemblyPath(path) : null;
		}
	}

	static GameRun()
	{
		// Each run's assemblies are collectible, which code-generated XML serializers can't
		// reference: the game's XmlParser then serializes by reflection, as it may on a device.
		typeof(System.Xml.Serialization.XmlSerializer).GetProperty("Mode", BindingFlags.NonPublic | BindingFlags.Static)
			.SetValue(null, Enum.Parse(typeof(System.Xml.Serialization.XmlSerializer).Assembly.GetType("System.Xml.Serialization.SerializationMode"), "ReflectionOnly"));
	}

	readonly Context context = new Context();
	readonly object host;
	readonly StringWriter output = new StringWriter();
	readonly bool ownDir;
	public readonly string DataDir;

	/// Starts the program on dataDir (a new empty folder when null) from its first scene, or from
	/// the scene named, with env set during the start.
	public GameRun(string dataDir = null, string scene = null, params (string, string)[] env)
	{
		ownDir = dataDir == null;
		DataDir = dataDir ?? NewDir();
		Assembly play = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Play.dll"));
		host = Activator.CreateInstance(play.GetType("Host"), (TextWriter)output);
		foreach( (string key, string value) in env ) Environment.SetEnvironmentVariable(key, value);
		try
		{
			host.GetType().GetMethod("Start").Invoke(host, new object[] { DataDir, scene });
		}
		finally
		{
			foreach( (string key, string _) in env ) Environment.SetEnvironmentVariable(key, null);
		}
	}

	/// A new empty data folder, removed when the test process ends (for runs that share one).
	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => { try { Directory.Delete(dir, true); } catch( IOException ) { } };
		return dir;
	}

	/// Runs commands as the program reads them from its input.
	public GameRun Do(params string[] commands)
	{
		foreach( string command in commands )
		{
			Assert.True((bool)host.GetType().GetMethod("Execute").Invoke(host, new object[] { command }), command);
		}
		return this;
	}

	/// What the host printed (show output) since the run began, then cleared.
	public string Shown()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	public IList<string> Errors { get { return (IList<string>)Eval("UnityEngine.Engine.Errors"); } }

	/// Reads a value: a type name, then members, methods with literal arguments and indexes, e.g.
	/// "DataInfo.Instance.getUserData().userName" or "PlayerPrefs.GetString(\"user_name\")".
	public object Eval(string path)
	{
		return Resolve(path, out Type _);
	}

	object Resolve(string path, out Type type)
	{
		List<string> parts = Split(path);
		int used = 0;
		type = null;
		for( int i = 1; i <= parts.Count && type == null; i++ )
		{
			type = FindType(string.Join(".", parts.Take(i)));
			used = i;
		}
		Assert.True(type != null, "no type in " + path);
		object value = null;
		foreach( string part in parts.Skip(used) )
		{
			value = Member(type, value, part);
			type = value?.GetType();
			if( value == null ) break;
		}
		return value;
	}

	/// Calls a method on a value that Eval reads (or a static one of a type), inside a frame, e.g.
	/// Call("DataManager.Instance", "SetUserCash", 100L).
	public object Call(string path, string method, params object[] args)
	{
		object target = Resolve(path, out Type type);
		MethodInfo info = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(m => m.Name == method && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
		args = args.Concat(info.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray();
		object result = null;
		Action action = () => result = info.Invoke(target, args);
		FindType("UnityEngine.Engine").GetMethod("Call").Invoke(null, new object[] { action });
		return result;
	}

	public string Text(string path)
	{
		return Convert.ToString(Eval(path), CultureInfo.InvariantCulture);
	}

	Type FindType(string name)
	{
		foreach( Assembly assembly in context.Assemblies )
		{
			Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
			if( type != null ) return type;
		}
		return null;
	}

	static List<string> Split(string path)
	{
		List<string> parts = new List<string>();
		int depth = 0, start = 0;
		bool quoted = false;
		for( int i = 0; i < path.Length; i++ )
		{
			char c = path[i];
			if( c == '"' ) quoted = !quoted;
			else if( !quoted && (c == '(' || c == '[') ) depth++;
			else if( !quoted && (c == ')' || c == ']') ) depth--;
			else if( !quoted && depth == 0 && c == '.' )
			{
				parts.Add(path.Substring(start, i - start));
				start = i + 1;
			}
		}
		parts.Add(path.Substring(start));
		return parts;
	}

	static object Member(Type type, object target, string part)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		if( part.EndsWith("]") )
		{
			int open = part.IndexOf('[');
			object list = open > 0 ? Member(type, target, part.Substring(0, open)) : target;
			object key = Literal(part.Substring(open + 1, part.Length - open - 2));
			if( list is IList ilist ) return ilist[(int)key];
			return ((IDictionary)list)[key];
		}
		if( part.EndsWith(")") )
		{
			int open = part.IndexOf('(');
			string name = part.Substring(0, open);
			string inner = part.Substring(open + 1, part.Length - open - 2);
			object[] args = inner.Length == 0 ? new object[0] : inner.Split(',').Select(a => Literal(a.Trim())).ToArray();
			MethodInfo method = type.GetMethods(all).First(m => m.Name == name && m.GetParameters().Length == args.Length);
			ParameterInfo[] parameters = method.GetParameters();
			for( int i = 0; i < args.Length; i++ ) args[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
			return method.Invoke(target, args);
		}
		PropertyInfo property = type.GetProperty(part, all);
		if( property != null ) return property.GetValue(target);
		FieldInfo field = type.GetField(part, all);
		Assert.True(field != null, "no member " + part + " on " + type);
		return field.GetValue(target);
	}

	static object Literal(string text)
	{
		if( text.StartsWith("\"") ) return text.Trim('"');
		if( text == "true" || text == "false" ) return text == "true";
		if( text.Contains(".") ) return float.Parse(text, CultureInfo.InvariantCulture);
		return int.Parse(text, CultureInfo.InvariantCulture);
	}

	public void Dispose()
	{
		host.GetType().GetMethod("Quit").Invoke(host, null);
		context.Unload();
		if( ownDir )
		{
			try { Directory.Delete(DataDir, true); } catch( IOException ) { }
		}
	}
}
