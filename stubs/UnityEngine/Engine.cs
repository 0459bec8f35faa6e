// Stand-in for the Unity engine's player loop (not a Unity API): the host part that the start
// program and the tests drive. It keeps the live objects and scenes, runs the life cycle
// (Awake/OnEnable/Start/Update/LateUpdate/OnGUI/OnDisable/OnDestroy) on a simulated clock of
// 30 frames a second, and runs every frame inside its own single-thread TaskScheduler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		public string name;
		public SceneData(string name) { this.name = name; }
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		public static string DataDir;
		public static DateTime StartTime;
		public static DateTime Now { get { return StartTime + TimeSpan.FromSeconds(Time.unscaledTimeD); } }
		public static bool DebugBuild;
		public static SystemLanguage Language = SystemLanguage.English;
		public static int Seed;
		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> Errors = new List<string>();
		public static TaskScheduler Scheduler { get { return scheduler; } }

		internal static EngineScheduler scheduler = new EngineScheduler();
		internal static System.Random random;
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<GameObject> assets = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
		static SceneData buildingScene;
		internal static int suspend;                      // >0: creation does not run Awake/OnEnable
		static readonly List<GameObject> suspended = new List<GameObject>();
		static int assetDepth;                            // >0: new GameObjects are assets
		internal static bool inFrame, endOfFramePhase;
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>();
		static List<string> pendingGui = new List<string>();
		internal static List<string> frameGui = new List<string>();

		static Engine() { Reset(); }

		// ---------------------------------------------------------------- host API

		public static void Reset(string dataDir = null, int seed = 12345)
		{
			if( DataDir != null ) PlayerPrefs.Flush();
			foreach( GameObject go in live.ToArray() ) MarkDestroyed(go);
			foreach( GameObject go in assets.ToArray() ) MarkDestroyed(go);
			live.Clear(); assets.Clear(); behaviours = new List<MonoBehaviour>();
			pendingDestroy.Clear(); builders.Clear(); scenes.Clear(); suspended.Clear();
			scenes.Add(new SceneData(""));
			dontDestroyScene = new SceneData("DontDestroyOnLoad");
			buildingScene = null; suspend = 0; assetDepth = 0; inFrame = false; endOfFramePhase = false;
			Coroutines.Clear(); Invokes.Clear(); Resources.Clear();
			scheduler = new EngineScheduler();
			pendingKeys.Clear(); frameKeys.Clear(); pendingGui.Clear(); frameGui.Clear();
			Errors = new List<string>(); OpenedUrls = new List<string>(); QuitRequested = false;
			Time.ResetClock();
			StartTime = DateTime.Now;
			Seed = seed; random = new System.Random(seed);
			DataDir = Path.GetFullPath(dataDir ?? Env("GAME_DATA_DIR") ?? "userdata");
			DebugBuild = Env("GAME_DEBUG") == "1";
			Language = Enum.TryParse(Env("GAME_LANGUAGE"), true, out SystemLanguage lang) ? lang : SystemLanguage.English;
			GameServer.Online = Env("GAME_SERVER") != "off";
			Application.targetFrameRate = -1;
			PlayerPrefs.Load();
		}

		static string Env(string name)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? null : v;
		}

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		public static void LoadScene(string name) { LoadScene(name, false); }

		public static GameObject CreatePrefab(string name)
		{
			assetDepth++;
			try { return new GameObject(name); }
			finally { assetDepth--; }
		}

		public static void Step() { InContext(Frame); }

		/// Runs host code (a test calling a game method) as the engine would run a script: inside the
		/// engine's TaskScheduler, so ContinueWith/await in it come back on a later frame.
		public static void Call(Action action) { InContext(action); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 30.0);
			for( int i = 0; i < frames; i++ ) Step();
		}

		public static void Quit()
		{
			// Only OnApplicationQuit is sent here, to awoken behaviours that are still alive, and
			// then prefs are saved. Unity's quit also goes on to call OnDisable and OnDestroy on
			// every object, which this stub leaves undone, so the objects stay live.
			InContext(() =>
			{
				foreach( MonoBehaviour mb in Snapshot() )
					if( Alive(mb) && mb.awoken ) Messages.Call(mb, "OnApplicationQuit");
			});
			PlayerPrefs.Save();
		}

		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		public static void ClickGui(string text) { pendingGui.Add(text); }

		public static IEnumerable<GameObject> LiveObjects() { return live.ToArray(); }

		// ---------------------------------------------------------------- errors

		internal static void ReportException(Exception e)
		{
			while( e is System.Reflection.TargetInvocationException && e.InnerException != null ) e = e.InnerException;
			Console.Error.WriteLine("Exception: " + e);
			Errors.Add(e.ToString());
		}

		/// An error of the engine's own (unknown scene): printed and recorded.
		internal static void ReportError(string message)
		{
			Console.Error.WriteLine("Error: " + message);
			Errors.Add(message);
		}

		/// An error Unity would only log (no receiver, coroutine on an inactive object): printed.
		internal static void LogError(string message) { Console.Error.WriteLine("Error: " + message); }

		// ---------------------------------------------------------------- task context

		static int contextDepth;
		static readonly System.Threading.SynchronizationContext syncContext = new EngineSyncContext();

		/// Runs host-started work inside the engine's TaskScheduler (and its SynchronizationContext), so
		/// that ContinueWith/await made by game code come back on a later frame of the main loop.
		internal static void InContext(Action action)
		{
			if( contextDepth > 0 ) { action(); return; }
			var previous = System.Threading.SynchronizationContext.Current;
			scheduler.RunInline(() =>
			{
				contextDepth++;
				System.Threading.SynchronizationContext.SetSynchronizationContext(syncContext);
				try { action(); }
				finally
				{
					contextDepth--;
					System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
				}
			});
		}

		// ---------------------------------------------------------------- the frame

		static void Frame()
		{
			inFrame = true;
			try
			{
				Time.Advance();
				frameKeys = pendingKeys; pendingKeys = new HashSet<KeyCode>();
				frameGui = pendingGui; pendingGui = new List<string>();

				scheduler.RunQueued();

				MonoBehaviour[] list = Snapshot();
				foreach( MonoBehaviour mb in list )
				{
					if( mb.started || !Runs(mb) ) continue;
					mb.started = true;
					object r = Messages.Call(mb, "Start");
					if( r is System.Collections.IEnumerator routine && Alive(mb) ) Coroutines.Start(mb, routine, null);
				}
				// The frame sends no FixedUpdate. Unity's player loop calls FixedUpdate zero or
				// more times per frame, on its fixed time step, before Update.
				Each(list, Messages.Kind.Update);
				Coroutines.ResumeFrame();
				Invokes.RunDue();
				Each(list, Messages.Kind.LateUpdate);
				// OnGUI runs once per frame here. Unity calls OnGUI several times per frame, once
				// for each GUI event such as Layout and Repaint.
				Each(list, Messages.Kind.OnGUI);

				// Unity destroys objects before rendering; WaitForEndOfFrame resumes after it.
				RunDestroys();
				endOfFramePhase = true;
				Coroutines.ResumeEndOfFrame();
				RunDestroys();
				PlayerPrefs.FlushIfDue();
			}
			finally
			{
				inFrame = false;
				endOfFramePhase = false;
				frameKeys = new HashSet<KeyCode>();
				frameGui = new List<string>();
			}
		}

		static void Each(MonoBehaviour[] list, Messages.Kind kind)
		{
			foreach( MonoBehaviour mb in list )
			{
				if( !mb.started ) continue;
				Action handler = Messages.Handler(mb, kind);
				if( handler is not null && Runs(mb) ) Messages.Run(handler);
			}
		}

		internal static bool KeyDown(KeyCode key) { return frameKeys.Contains(key); }

		static MonoBehaviour[] Snapshot()
		{
			if( behaviours.Exists(b => b.destroyed) ) behaviours = behaviours.FindAll(b => !b.destroyed);
			return behaviours.ToArray();
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.owner is not null && !mb.owner.destroyed && !mb.owner.isAsset; }

		static bool Runs(MonoBehaviour mb) { return Alive(mb) && mb.awoken && mb.enabled && mb.owner.activeInHierarchy; }

		// ---------------------------------------------------------------- object registry

		internal static void Register(GameObject go)
		{
			if( assetDepth > 0 ) { go.isAsset = true; assets.Add(go); return; }
			live.Add(go);
			go.ownScene = buildingScene ?? scenes[scenes.Count - 1];
			if( suspend > 0 ) suspended.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			if( mb.registered ) return;
			mb.registered = true;
			behaviours.Add(mb);
		}

		/// A blank child made where a scene would hold one (asset children of a prefab stay assets).
		internal static GameObject MakeChild(Transform parent, string name)
		{
			bool asset = parent.owner.isAsset;
			if( asset ) assetDepth++;
			try
			{
				var go = new GameObject(name);
				Reparent(go.transform, parent);
				if( parent.owner.destroyed ) MarkDestroyed(go);
				return go;
			}
			finally { if( asset ) assetDepth--; }
		}

		internal static IEnumerable<GameObject> Subtree(GameObject root)
		{
			var stack = new Stack<Transform>();
			stack.Push(root.transform);
			while( stack.Count > 0 )
			{
				Transform t = stack.Pop();
				yield return t.owner;
				for( int i = t.children.Count - 1; i >= 0; i-- ) stack.Push(t.children[i]);
			}
		}

		internal static void Reparent(Transform t, Transform newParent)
		{
			GameObject go = t.owner;
			bool was = go.activeInHierarchy;
			if( t.parentTr is not null )
			{
				go.ownScene = t.root.owner.ownScene;
				t.parentTr.children.Remove(t);
			}
			t.parentTr = newParent;
			if( newParent is not null )
			{
				newParent.children.Add(t);
				if( newParent.owner.isAsset && !go.isAsset ) MakeAsset(go);
			}
			if( go.isAsset ) return;
			bool now = go.activeInHierarchy;
			if( was && !now ) DeactivateTree(go, true);
			else if( !was && now ) Activate(go);
		}

		static void MakeAsset(GameObject root)
		{
			foreach( GameObject go in Subtree(root) )
			{
				if( go.isAsset ) continue;
				go.isAsset = true;
				live.Remove(go);
				assets.Add(go);
				foreach( Component c in go.components )
					if( c is MonoBehaviour mb ) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
			}
		}

		internal static GameObject FindGameObject(string path)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if( parts.Length == 0 ) return null;
			bool rootOnly = path.StartsWith("/");
			for( int k = 0; k < live.Count; k++ )
			{
				GameObject go = live[k];
				if( go.destroyed || go.name != parts[0] || !go.activeInHierarchy ) continue;
				if( rootOnly && go.transform.parentTr is not null ) continue;
				Transform t = go.transform;
				for( int i = 1; i < parts.Length && t is not null; i++ )
				{
					Transform c = t.Child(parts[i]);
					t = c is not null && c.owner.selfActive ? c : null;
				}
				if( t is not null ) return t.owner;
			}
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			for( int k = 0; k < live.Count; k++ )
			{
				GameObject go = live[k];
				if( go.destroyed || !go.activeInHierarchy ) continue;
				if( type.IsInstanceOfType(go) ) return go;
				Component c = go.FindComponent(type);
				if( c is not null ) return c;
			}
			return null;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.owner;
			if( go is null || go.isAsset ) return;
			// A child object here marks its root's scene, so the whole hierarchy survives scene
			// loads. Unity applies DontDestroyOnLoad only to root objects, or to components on
			// them, and for a child it only logs a warning.
			go.transform.root.owner.ownScene = dontDestroyScene;
		}

		// ---------------------------------------------------------------- life cycle

		/// Runs Awake (after filling placeholders) and OnEnable on every behaviour of an object that is
		/// now active in the hierarchy, and on its active children.
		internal static void Activate(GameObject go)
		{
			if( go.isAsset || go.destroyed || !go.activeInHierarchy ) return;
			if( suspend > 0 ) { suspended.Add(go); return; }
			ActivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if( go.destroyed || !go.selfActive ) return;
			foreach( Component c in go.components.ToArray() )
			{
				if( c is MonoBehaviour mb ) Placeholders.Fill(mb);
			}
			foreach( Component c in go.components.ToArray() )
			{
				if( c is MonoBehaviour mb ) AwakeAndEnable(mb);
				if( go.destroyed || !go.activeInHierarchy ) return;
			}
			foreach( Transform child in go.transform.children.ToArray() )
			{
				if( !ReferenceEquals(child.parentTr, go.transform) ) continue;
				ActivateTree(child.owner);
				if( go.destroyed || !go.activeInHierarchy ) return;
			}
		}

		/// Gives every behaviour of the hierarchy, active or not, its placeholders (as a loaded scene or
		/// a copied prefab holds its links before anything wakes).
		internal static void FillTree(GameObject root)
		{
			if( suspend > 0 ) return;
			foreach( GameObject g in new List<GameObject>(Subtree(root)) )
				foreach( Component c in g.components.ToArray() )
					if( c is MonoBehaviour mb ) Placeholders.Fill(mb);
		}

		internal static void AwakeAndEnable(MonoBehaviour mb)
		{
			if( mb.destroyed ) return;
			if( suspend > 0 ) { suspended.Add(mb.owner); return; }
			GameObject go = mb.owner;
			if( !mb.awoken )
			{
				mb.awoken = true;
				Placeholders.Fill(mb);
				Messages.Call(mb, "Awake");
			}
			if( mb.destroyed || !go.activeInHierarchy ) return;
			if( mb.enabled && !mb.enableCalled )
			{
				mb.enableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if( mb.owner is null || mb.owner.isAsset || mb.destroyed || !mb.awoken || !mb.owner.activeInHierarchy ) return;
			if( mb.enabled && !mb.enableCalled )
			{
				mb.enableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
			else if( !mb.enabled && mb.enableCalled )
			{
				mb.enableCalled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void Deactivate(GameObject go)
		{
			if( go.isAsset || go.destroyed ) return;
			DeactivateTree(go, true);
		}

		static void DeactivateTree(GameObject go, bool top)
		{
			if( !top && !go.selfActive ) return;
			foreach( Component c in go.components.ToArray() )
			{
				if( c is not MonoBehaviour mb || mb.destroyed ) continue;
				Coroutines.StopAll(mb);
				if( mb.enableCalled )
				{
					mb.enableCalled = false;
					Messages.Call(mb, "OnDisable");
				}
			}
			foreach( Transform child in go.transform.children.ToArray() ) DeactivateTree(child.owner, false);
		}

		// ---------------------------------------------------------------- destruction

		internal static void QueueDestroy(Object obj)
		{
			if( obj is null || obj.destroyed || pendingDestroy.Contains(obj) ) return;
			if( obj is Transform ) { LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			pendingDestroy.Add(obj);
		}

		static void RunDestroys()
		{
			while( pendingDestroy.Count > 0 )
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach( Object o in batch ) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if( obj.destroyed ) return;
			if( obj is GameObject go )
			{
				if( !go.isAsset && go.activeInHierarchy ) DeactivateTree(go, true);
				var all = new List<GameObject>(Subtree(go));
				foreach( GameObject g in all )
					foreach( Component c in g.components.ToArray() )
						if( c is MonoBehaviour mb && mb.awoken && !mb.destroyed && !g.isAsset ) Messages.Call(mb, "OnDestroy");
				Transform t = go.transform;
				if( t.parentTr is not null ) t.parentTr.children.Remove(t);
				t.parentTr = null;
				foreach( GameObject g in all ) MarkDestroyed(g);
			}
			else if( obj is Component c )
			{
				if( c is MonoBehaviour mb )
				{
					Coroutines.StopAll(mb);
					if( mb.enableCalled ) { mb.enableCalled = false; Messages.Call(mb, "OnDisable"); }
					if( mb.awoken && !c.owner.isAsset ) Messages.Call(mb, "OnDestroy");
					Invokes.Cancel(mb, null);
				}
				c.owner?.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			if( go.isAsset ) assets.Remove(go); else live.Remove(go);
			foreach( Component c in go.components )
			{
				c.destroyed = true;
				if( c is MonoBehaviour mb ) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
			}
		}

		// ---------------------------------------------------------------- scenes

		internal static bool LoadScene(string name, bool additive)
		{
			if( !builders.TryGetValue(name, out Action builder) )
			{
				ReportError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			// The old scenes are destroyed and the new one is built right away, inside this call.
			// Unity's SceneManager.LoadScene does not load immediately: the load completes in the
			// next frame.
			InContext(() =>
			{
				if( !additive )
				{
					foreach( SceneData s in scenes.ToArray() ) DestroyScene(s);
					scenes.Clear();
				}
				var scene = new SceneData(name);
				scenes.Add(scene);
				SceneData outer = buildingScene;
				buildingScene = scene;
				suspend++;
				int first = suspended.Count;
				try { builder(); }
				catch( Exception e ) { ReportException(e); }
				finally
				{
					suspend--;
					buildingScene = outer;
				}
				var made = suspended.GetRange(first, suspended.Count - first);
				if( suspend == 0 ) suspended.Clear(); else suspended.RemoveRange(first, made.Count);
				var roots = new List<GameObject>();
				foreach( GameObject go in made )
				{
					GameObject r = go.transform.root.owner;
					if( !roots.Contains(r) ) roots.Add(r);
				}
				foreach( GameObject r in roots ) FillTree(r);
				foreach( GameObject r in roots ) Activate(r);
			});
			return true;
		}

		internal static bool UnloadScene(string name)
		{
			SceneData s = scenes.FindLast(x => x.name == name);
			if( s is null ) return false;
			// The scene's objects are destroyed at once, inside this call, rather than over later
			// frames as Unity's UnloadSceneAsync does.
			InContext(() => DestroyScene(s));
			scenes.Remove(s);
			// Unloading the only scene leaves an empty unnamed scene here. Unity refuses to unload
			// the last loaded scene.
			if( scenes.Count == 0 ) scenes.Add(new SceneData(""));
			return true;
		}

		static void DestroyScene(SceneData s)
		{
			foreach( GameObject go in live.ToArray() )
				if( !go.destroyed && go.transform.parentTr is null && ReferenceEquals(go.ownScene, s) ) DestroyNow(go);
		}
	}
}
