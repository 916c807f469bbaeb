/*
 * Serializable data for an input-binding asset, editable in the Unity inspector. Each button,
 * single-axis or two-axis action pairs a name with its key or axis bindings. Fields marked
 * NonSerialized hold runtime state, such as current values and physical axis names, which is kept
 * out of the saved asset. InputActions gathers all three kinds of action into one
 * ScriptableObject, created from the asset menu.
 */
using UnityEngine;


[System.Serializable]
public class ButtonAction
{
	/// <summary>
	/// Runtime flags, excluded from serialization so the asset stores only the bindings.
	/// </summary>
	[System.NonSerialized]
	public bool active;
	[System.NonSerialized]
	public bool lastActive;
	public string action;
	public InputActivateType activateType;
	public InputCombineType combineType;
	public ButtonKey[] buttonKeys = new ButtonKey[0];
}

[System.Serializable]
public class AxisKey
{
	public InputGenericAxis axis;
	public KeyCode positiveKey;
	public KeyCode negativeKey;
	[System.NonSerialized]
	public string physicalAxis;
}

[System.Serializable]
public class AxisAction
{
	[System.NonSerialized]
	public float active;
	public string action;
	public AxisKey[] axisKeys = new AxisKey[0];
}

[System.Serializable]
public class TwoAxisKey
{
	public InputGenericAxis axisX;
	public InputGenericAxis axisY;
	public KeyCode positiveKeyX;
	public KeyCode negativeKeyX;
	public KeyCode positiveKeyY;
	public KeyCode negativeKeyY;
	[System.NonSerialized]
	public string physicalAxisX;
	[System.NonSerialized]
	public string physicalAxisY;
}

[System.Serializable]
public class TwoAxisAction
{
	[System.NonSerialized]
	public Vector2 active;
	public string action;
	public TwoAxisKey[] twoAxisKeys = new TwoAxisKey[0];
}

[System.Serializable]
[CreateAssetMenu(fileName = "Action.asset", menuName = "Input Actions")]
public class InputActions : ScriptableObject {
	/// <summary>
	/// Initialized empty so that code iterating a freshly created instance never meets a null
	/// array.
	/// </summary>
	public ButtonAction[] ButtonActions = new ButtonAction[0];
	public AxisAction[] AxisActions = new AxisAction[0];
	public TwoAxisAction[] TwoAxisActions = new TwoAxisAction[0];
}
