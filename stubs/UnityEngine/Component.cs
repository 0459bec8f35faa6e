// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): components on a
// GameObject; Behaviour.enabled with OnEnable/OnDisable; MonoBehaviour coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner?.transform; } }

		/// <summary>
		/// A component with no GameObject keeps a name of its own. In Unity every component belongs
		/// to a GameObject, so the name is always that object's.
		/// </summary>
		public override string name
		{
			get { return owner is null ? base.name : owner.name; }
			set { if( owner is null ) base.name = value; else owner.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if( isEnabled == value ) return;
				isEnabled = value;
				if( this is MonoBehaviour mb ) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableCalled, registered, placeholdersFilled;
		internal Messages.Handlers handlers;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return Coroutines.StartByName(this, methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return Coroutines.StartByName(this, methodName, value, true); }

		public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }

		public void StopCoroutine(IEnumerator routine) { Coroutines.StopRoutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Invokes.Cancel(this, null); }

		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
	}
}
