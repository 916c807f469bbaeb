// Stand-in for Unity's LayerMask: a bit mask of layers, interchangeable with int.
namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask result;
			result.mask = intVal;
			return result;
		}
	}
}
