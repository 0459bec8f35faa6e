// Stand-in for UnityEngine.Time (Unity engine): the simulated clock, 1/30 s a frame, scaled by
// timeScale; advanced only by Engine.Step, never by the wall clock.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledTimeD;
		internal static int frames;
		static float delta = Engine.FrameTime;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return delta; } }
		public static float time { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaledTimeD; } }

		internal static void ResetClock()
		{
			timeD = unscaledTimeD = 0;
			frames = 0;
			timeScale = 1f;
			delta = Engine.FrameTime;
		}

		internal static void Advance()
		{
			frames++;
			delta = Engine.FrameTime * timeScale;
			timeD += (double)Engine.FrameTime * timeScale;
			unscaledTimeD += Engine.FrameTime;
		}
	}
}
