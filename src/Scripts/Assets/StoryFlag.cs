/*
 * Asset holding a single bool flag; NonSerialized keeps the value out of the saved asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StoryFlag.asset", menuName = "Story Flag")]
public class StoryFlag : ScriptableObject
{
	[System.NonSerialized]
	private bool _value;
		
	public bool Value
	{
		get { return _value; }
		set { _value = value; }
	}
}
