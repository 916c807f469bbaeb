// Stand-in for Unity's immediate-mode GUI: a button answers mouse button 0 going down inside it; nothing is drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonDown(0)
				&& mouse.x >= position.x && mouse.x < position.x + position.width
				&& mouse.y >= position.y && mouse.y < position.y + position.height;
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}
	}
}
