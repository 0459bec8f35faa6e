// Stand-in for Unity's coroutine scheduler and yield instructions (Coroutine, YieldInstruction,
// WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction): coroutines step on the simulated clock after Update each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Step has no case for this yield, so the coroutine resumes on the next frame, as after a
	/// null. Unity resumes it after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double until;
		public WaitForSecondsRealtime(float time) { until = Time.unscaledTimeD + time; }
		public override bool keepWaiting { get { return Time.unscaledTimeD + 1e-6 < until; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Nested, Custom }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, stopped;
		internal Wait wait;
		internal int frame;                 // frame of the yield (NextFrame/Seconds/Custom) or frame to resume (EndOfFrame)
		internal double resumeAt;
		internal Coroutine nested;
		internal CustomYieldInstruction custom;
		internal List<Coroutine> waiters;
	}

	internal static class Coroutines
	{
		static List<Coroutine> running = new List<Coroutine>();
		static readonly Dictionary<MonoBehaviour, List<Coroutine>> byOwner = new Dictionary<MonoBehaviour, List<Coroutine>>();

		internal static void Clear() { running = new List<Coroutine>(); byOwner.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if( routine is null ) throw new NullReferenceException("routine is null");
			if( owner.destroyed || owner.owner is null || owner.owner.isAsset || !owner.owner.activeInHierarchy )
			{
				Engine.LogError("Coroutine couldn't be started because the the game object '" + owner.owner?.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			if( !byOwner.TryGetValue(owner, out List<Coroutine> list) ) byOwner[owner] = list = new List<Coroutine>();
			list.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			var m = hasValue ? null : Messages.Find(owner.GetType(), methodName, 0);
			if( m is null ) m = Messages.Find(owner.GetType(), methodName, 1);
			if( m is null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) )
			{
				Engine.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : Array.Empty<object>();
			var routine = Messages.Invoke(owner, m, args) as IEnumerator;
			if( routine is null ) return null;
			return Start(owner, routine, methodName);
		}

		internal static void Stop(Coroutine co)
		{
			if( co is null || co.done ) return;
			co.done = co.stopped = true;
			Forget(co);
		}

		static void Forget(Coroutine co)
		{
			if( byOwner.TryGetValue(co.owner, out List<Coroutine> list) )
			{
				list.Remove(co);
				if( list.Count == 0 ) byOwner.Remove(co.owner);
			}
		}

		internal static void StopByName(MonoBehaviour owner, string methodName)
		{
			if( byOwner.TryGetValue(owner, out List<Coroutine> list) )
				foreach( Coroutine co in list.ToArray() ) if( co.methodName == methodName ) Stop(co);
		}

		internal static void StopRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if( byOwner.TryGetValue(owner, out List<Coroutine> list) )
				foreach( Coroutine co in list.ToArray() ) if( ReferenceEquals(co.routine, routine) ) Stop(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			if( byOwner.TryGetValue(owner, out List<Coroutine> list) )
				foreach( Coroutine co in list.ToArray() ) Stop(co);
		}

		/// After Update: resumes every coroutine whose wait is over (not the end-of-frame ones).
		internal static void ResumeFrame()
		{
			if( running.Exists(c => c.done) ) running = running.FindAll(c => !c.done);
			foreach( Coroutine co in running.ToArray() )
			{
				if( co.done || co.wait == Coroutine.Wait.EndOfFrame ) continue;
				if( !OwnerRuns(co) ) { Stop(co); continue; }
				if( Due(co) ) Step(co);
			}
		}

		internal static void ResumeEndOfFrame()
		{
			foreach( Coroutine co in running.ToArray() )
			{
				if( co.done || co.wait != Coroutine.Wait.EndOfFrame || co.frame > Time.frames ) continue;
				if( !OwnerRuns(co) ) { Stop(co); continue; }
				Step(co);
			}
		}

		static bool OwnerRuns(Coroutine co)
		{
			GameObject go = co.owner.owner;
			return !co.owner.destroyed && go is not null && !go.isAsset && go.activeInHierarchy;
		}

		static bool Due(Coroutine co)
		{
			switch( co.wait )
			{
				case Coroutine.Wait.NextFrame: return Time.frames > co.frame;
				case Coroutine.Wait.Seconds: return Time.frames > co.frame && Time.timeD + 1e-6 >= co.resumeAt;
				case Coroutine.Wait.Nested: return co.nested.done && !co.nested.stopped;
				case Coroutine.Wait.Custom:
					if( Time.frames <= co.frame ) return false;
					try { return !co.custom.keepWaiting; }
					catch( Exception e ) { Engine.ReportException(e); return true; }
			}
			return false;
		}

		/// Runs the coroutine up to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			bool more = false;
			Engine.InContext(() =>
			{
				try { more = co.routine.MoveNext(); }
				catch( Exception e ) { Engine.ReportException(e); more = false; }
			});
			if( co.done ) return;
			if( !more ) { Finish(co); return; }
			object y = co.routine.Current;
			co.frame = Time.frames;
			co.nested = null; co.custom = null;
			switch( y )
			{
				case WaitForSeconds w:
					co.wait = Coroutine.Wait.Seconds;
					co.resumeAt = Time.timeD + w.seconds;
					break;
				case WaitForEndOfFrame:
					co.wait = Coroutine.Wait.EndOfFrame;
					co.frame = Engine.inFrame && !Engine.endOfFramePhase ? Time.frames : Time.frames + 1;
					break;
				case Coroutine c:
					WaitFor(co, c);
					break;
				case CustomYieldInstruction cy:
					co.wait = Coroutine.Wait.Custom;
					co.custom = cy;
					break;
				case IEnumerator e:
					WaitFor(co, Start(co.owner, e, null));
					break;
				default:
					co.wait = Coroutine.Wait.NextFrame;
					break;
			}
		}

		static void WaitFor(Coroutine co, Coroutine nested)
		{
			if( nested is null || nested.done ) { co.wait = Coroutine.Wait.NextFrame; return; }
			co.wait = Coroutine.Wait.Nested;
			co.nested = nested;
			(nested.waiters ??= new List<Coroutine>()).Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			Forget(co);
			if( co.waiters is null ) return;
			foreach( Coroutine w in co.waiters )
				if( !w.done && w.wait == Coroutine.Wait.Nested && ReferenceEquals(w.nested, co) && OwnerRuns(w) ) Step(w);
		}
	}
}
