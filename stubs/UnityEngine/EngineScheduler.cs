// Stand-in for the Unity main thread's task queue (not a Unity type): a single-thread TaskScheduler
// whose queued tasks (ContinueWith callbacks, awaited continuations) run at the start of a later
// frame on the main loop; frames themselves run inside it so that TaskScheduler.Current is this one.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal sealed class EngineScheduler : TaskScheduler
	{
		readonly object gate = new object();
		readonly List<Task> queue = new List<Task>();
		Task inline;

		public override int MaximumConcurrencyLevel { get { return 1; } }

		protected override void QueueTask(Task task)
		{
			if( ReferenceEquals(task, inline) ) return;
			lock( gate ) queue.Add(task);
		}

		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return false; }

		protected override IEnumerable<Task> GetScheduledTasks()
		{
			lock( gate ) return queue.ToArray();
		}

		/// Runs the action now, on this thread, as a task of this scheduler.
		internal void RunInline(Action action)
		{
			var task = new Task(action);
			Task outer = inline;
			inline = task;
			task.Start(this);
			inline = outer;
			TryExecuteTask(task);
			if( task.IsFaulted ) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
		}

		/// Runs the tasks queued before this call; tasks they queue wait for the next call.
		internal void RunQueued()
		{
			Task[] batch;
			lock( gate )
			{
				batch = queue.ToArray();
				queue.Clear();
			}
			foreach( Task t in batch )
			{
				TryExecuteTask(t);
				if( t.IsFaulted && t.Exception != null ) Engine.ReportException(t.Exception.InnerException ?? t.Exception);
			}
		}
	}

	internal sealed class EngineSyncContext : SynchronizationContext
	{
		public override void Post(SendOrPostCallback d, object state) { new Task(() => d(state)).Start(Engine.Scheduler); }

		public override void Send(SendOrPostCallback d, object state) { d(state); }

		public override SynchronizationContext CreateCopy() { return this; }
	}
}
