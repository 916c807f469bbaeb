/*
 * Serializable pair naming a story flag and the bool value to compare it against.
 */
using UnityEngine;

[System.Serializable]
public struct Conditions
{
	public StoryFlag flagToCompare;
	public bool flagCompareValue;
}
