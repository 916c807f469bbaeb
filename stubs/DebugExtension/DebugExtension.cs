// Stand-in for the DebugExtension package: debug shapes in the scene view; there is no renderer, so it draws nothing.
using UnityEngine;

public static class DebugExtension
{
	public static void DebugLocalCube(Transform transform, Vector3 size, Color color, Vector3 center = default(Vector3), float duration = 0, bool depthTest = true)
	{
	}

	public static void DrawCircle(Vector3 position, Color color, float radius = 1)
	{
	}
}
