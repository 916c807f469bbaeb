using UnityEngine;

/// <summary>
/// Structure with min and max values. Can be easily serialized so you can see in the inspector.
/// </summary>
[System.Serializable]
public struct MinMaxFloat
{
	/// <summary>
	/// Minimum value
	/// </summary>
	public float Min;
	/// <summary>
	/// Max value
	/// </summary>
	public float Max;

	/// <summary>
	/// Constructor
	/// </summary>
	public MinMaxFloat(float min, float max)
	{
		Min = min;
		Max = max;
	}

	/// <summary>
	/// Clamp the value using the min and max values
	/// </summary>
	/// <param name="value">Clamped value</param>
	public float Clamp(float value)
	{
		return Mathf.Clamp(value, Min, Max);
	}

	/// <summary>
	/// Return a random float using my minimum and maximum values
	/// </summary>
	public float RandomValue
	{
		get
		{
			return Random.Range(Min, Max);
		}
	}
}
