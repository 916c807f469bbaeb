using UnityEngine;

/// <summary>
/// Structure with min and max values. Can be easily serialized so you can see in the inspector.
/// </summary>
[System.Serializable]
public struct MinMaxInt
{
	/// <summary>
	/// Minimum value
	/// </summary>
	public int Min;
	/// <summary>
	/// Max value
	/// </summary>
	public int Max;

	/// <summary>
	/// Constructor
	/// </summary>
	public MinMaxInt(int min, int max)
	{
		Min = min;
		Max = max;
	}

	/// <summary>
	/// Clamp the value using the min and max values
	/// </summary>
	/// <param name="value">Clamped value</param>
	public int Clamp(int value)
	{
		return Mathf.Clamp(value, Min, Max);
	}

	/// <summary>
	/// Return a random int using my minimum and maximum values
	/// </summary>
	public int RandomValue
	{
		get
		{
			// Random.Range with ints excludes the upper bound, so Max + 1 makes Max itself
			// reachable; Min 1, Max 3 gives 1, 2 or 3.
			return Random.Range(Min, Max + 1);
		}
	}
}
