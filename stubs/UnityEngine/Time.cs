// Stand-in for UnityEngine.Time (game time advanced by EngineHost.Step).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Frame and game time; EngineHost.Step advances it. Inside FixedUpdate, time and deltaTime are the fixed step's.
	/// </summary>
	public static class Time
	{
		#region Fields
		internal static double timeExact;
		internal static double fixedTimeExact;
		internal static double realtimeExact;
		internal static bool inFixedStep;
		private static float frameDelta;
		private static float unscaledDelta;
		private static int frames;
		#endregion

		#region Properties
		/// <summary>Game time at the start of this frame (scaled), seconds.</summary>
		public static float time { get { return (float)(inFixedStep ? fixedTimeExact : timeExact); } }

		/// <summary>Seconds the last frame took (scaled); fixedDeltaTime inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		/// <summary>Seconds between fixed steps (0.02).</summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;

		/// <summary>Largest frame time the engine would allow (kept, not applied).</summary>
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		/// <summary>Speed of game time (1 = normal).</summary>
		public static float timeScale { get; set; } = 1f;

		/// <summary>Host time since start, unscaled (the sum of the stepped frame times).</summary>
		public static float realtimeSinceStartup { get { return (float)realtimeExact; } }

		/// <summary>Frames stepped so far.</summary>
		public static int frameCount { get { return frames; } }
		#endregion

		#region Engine
		internal static double timeNow { get { return inFixedStep ? fixedTimeExact : timeExact; } }

		internal static void BeginFrame(float delta)
		{
			frames++;
			unscaledDelta = delta;
			frameDelta = delta * timeScale;
			timeExact += frameDelta;
			realtimeExact += delta;
		}

		internal static void Reset()
		{
			timeExact = 0;
			fixedTimeExact = 0;
			realtimeExact = 0;
			inFixedStep = false;
			frameDelta = 0f;
			unscaledDelta = 0f;
			frames = 0;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			timeScale = 1f;
		}
		#endregion
	}
}
