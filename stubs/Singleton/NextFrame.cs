// Helper shared by the service stand-ins in stubs/ (not part of any library): runs an answer on a
// later frame, as a platform or server callback would arrive, through the engine's task queue.
using System;
using System.Threading;
using System.Threading.Tasks;

internal static class NextFrame
{
	internal static void Run(Action action)
	{
		Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, UnityEngine.Engine.Scheduler);
	}
}
