/*
 * Serializable pairing of a generic input button with a keyboard key.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ButtonKey {
	public InputGenericButton button;
	public KeyCode key;
	[NonSerialized]
	public string physicalButton = string.Empty;
}
