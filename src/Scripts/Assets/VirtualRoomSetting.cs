/*
 * Asset with six per-surface values limited to 0–1 in the Inspector and a reverb length of 0–2,
 * defaulting to 0.15.
 */
using UnityEngine;

[System.Serializable]
public class VirtualRoomSetting : ScriptableObject
{
	[Range(0f, 1f)]
	public float leftWall;
	[Range(0f, 1f)]
	public float rightWall;
	[Range(0f, 1f)]
	public float frontWall;
	[Range(0f, 1f)]
	public float backWall;
	[Range(0f, 1f)]
	public float ceiling;
	[Range(0f, 1f)]
	public float floor;

	[Range(0f, 2f)]
	public float reverbLength = 0.15f;
}
