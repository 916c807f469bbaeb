// Stand-in for Unity's Time: frame time, advanced by the host once a frame.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			// There is no cap here, whereas Unity limits deltaTime to maximumDeltaTime, a third of
			// a second by default.
			deltaTime = dt * scale;
			unscaledTime += dt;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			scale = 1f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			unscaledTime = 0f;
			frameCount = 0;
		}
	}
}
