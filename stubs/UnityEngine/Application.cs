// Stand-in for Unity's Application: a built game that is playing; Quit ends the host's loop.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static void Quit()
		{
			Host.Quit();
		}
	}
}
