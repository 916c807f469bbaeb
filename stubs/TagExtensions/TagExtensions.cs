// Stand-in for the TagExtensions package: the scripts only name its namespace, so it holds a placeholder.
namespace TagExtensions
{
	internal static class Placeholder
	{
	}
}
