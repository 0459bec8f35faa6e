// Stand-in for UnityEngine.GameObject (Unity engine): named node holding components, with active
// state, component lookup (a missing concrete component is added, as a scene would hold it),
// SendMessage by reflection and Find among active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool selfActive = true;
		internal SceneData ownScene;
		readonly Transform tr;

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.owner = this;
			components.Add(tr);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return tr; } }

		public int layer { get; set; }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for( Transform t = tr; t is not null; t = t.parentTr )
					if( !t.owner.selfActive ) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if( selfActive == value ) return;
			bool was = activeInHierarchy;
			selfActive = value;
			if( was && !value ) Engine.Deactivate(this);
			else if( !was && activeInHierarchy ) Engine.Activate(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if( c is not null ) return c;
			// A missing component of a concrete Component type is created and added here, and
			// AddComponent runs its Awake and OnEnable if the object is active. Unity's
			// GetComponent returns null instead and never adds a component.
			if( !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters ) return null;
			return AddComponent(type);
		}

		internal Component FindComponent(Type type)
		{
			foreach( Component c in components )
				if( !c.destroyed && type.IsInstanceOfType(c) ) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach( Component c in components )
				if( !c.destroyed && c is T t ) list.Add(t);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if( c is MonoBehaviour mb && !isAsset && !destroyed )
			{
				Engine.RegisterBehaviour(mb);
				if( Engine.suspend == 0 ) Placeholders.Fill(mb);
				if( activeInHierarchy ) Engine.AwakeAndEnable(mb);
			}
			return c;
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
