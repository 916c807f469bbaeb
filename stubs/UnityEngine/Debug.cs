// Stand-in for Unity's Debug: log lines go to the host's output; debug drawing draws nothing.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Write(Text(message));
		}

		public static void LogWarning(object message)
		{
			Host.Write("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Host.Write("Error: " + Text(message));
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
