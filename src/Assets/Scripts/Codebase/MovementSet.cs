/*
 * ScriptableObject of sound events for character movement: each array is indexed by the
 * LocationType enum, except HitWalls, which is indexed by Boundary.eSurface.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Movement.asset", menuName = "MovementSet")]
[Serializable]
public class MovementSet : ScriptableObject
{
	[EnumArray(typeof(LocationType))]
	public SoundEvent[] lightWalks;

	[EnumArray(typeof(LocationType))]
	public SoundEvent[] Walks;

	[EnumArray(typeof(LocationType))]
	public SoundEvent[] Runs;

	[EnumArray(typeof(LocationType))]
	public SoundEvent[] Turns;

	[EnumArray(typeof(LocationType))]
	public SoundEvent[] Deaths;

	[EnumArray(typeof(Boundary.eSurface))]
	public SoundEvent[] HitWalls;
}
