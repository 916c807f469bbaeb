// Stand-in for Unity's Cursor: only the lock state, kept.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None,
		Locked
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
	}
}
