// What a scene's NGUI event list (On Click / On Value Change) holds: the script and the method a
// widget calls, with its arguments. The host's scene table sets it where a scene would.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class InspectorEvent : MonoBehaviour
{
	public MonoBehaviour target;
	public string targetType;
	public string method;
	public object[] args = new object[0];

	/// An argument that is a slider passes the slider's value, as an NGUI parameter bound to it does.
	void OnClick()
	{
		Call(args.Select(a => a is UIProgressBar bar ? bar.value : a).ToArray());
	}

	/// Calls the method with the given arguments (a slider passes its value).
	public void Call(object[] values)
	{
		object receiver = target;
		if( receiver == null )
		{
			Type type = typeof(StartMain).Assembly.GetType(targetType);
			receiver = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
		}
		MethodInfo info = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(m => m.Name == method && m.GetParameters().Length == values.Length);
		object result = info.Invoke(receiver, values);
		IEnumerator routine = result as IEnumerator;
		if( routine != null )
		{
			((MonoBehaviour)receiver).StartCoroutine(routine);
		}
	}
}
