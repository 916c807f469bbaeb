// Stand-in for namespaces the scripts only name in `using` (UnityEditor, AOT, UnityEngine.Assertions): each holds a placeholder so the name resolves.
namespace UnityEditor
{
	internal static class Placeholder
	{
	}
}

namespace AOT
{
	internal static class Placeholder
	{
	}
}

namespace UnityEngine.Assertions
{
	internal static class Placeholder
	{
	}
}
