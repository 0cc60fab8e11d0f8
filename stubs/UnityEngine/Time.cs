// Stand-in for the Unity engine's Time: game time advances by a fixed step a frame (EngineDriver), real time is wall time.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch s_Watch = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_Watch.Elapsed.TotalSeconds; } }

		internal static void BeginFrame(float _Step)
		{
			deltaTime = _Step;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}
}
