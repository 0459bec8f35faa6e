// Stand-in for Unity's delayed calls (MonoBehaviour.Invoke / InvokeRepeating / CancelInvoke): due on
// the scaled simulated clock, run after the coroutines each frame, dropped when the behaviour dies.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour mb;
			public string name;
			public double due;
			public float rate;
			public bool cancelled;
		}

		static List<Entry> entries = new List<Entry>();

		internal static void Clear() { entries = new List<Entry>(); }

		internal static void Add(MonoBehaviour mb, string name, float time, float rate)
		{
			entries.Add(new Entry { mb = mb, name = name, due = Time.timeD + time, rate = rate });
		}

		internal static void Cancel(MonoBehaviour mb, string name)
		{
			foreach( Entry e in entries )
				if( ReferenceEquals(e.mb, mb) && (name is null || e.name == name) ) e.cancelled = true;
		}

		internal static void RunDue()
		{
			entries.RemoveAll(e => e.cancelled || e.mb.destroyed);
			foreach( Entry e in entries.ToArray() )
			{
				if( e.cancelled || e.mb.destroyed || Time.timeD + 1e-6 < e.due ) continue;
				if( e.rate < 0f ) e.cancelled = true;
				else e.due += e.rate > 0f ? e.rate : Engine.FrameTime;
				var m = Messages.Find(e.mb.GetType(), e.name, 0);
				if( m is null ) Engine.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
				else Messages.Invoke(e.mb, m, System.Array.Empty<object>());
			}
		}
	}
}
