/*
 * Spawn range bands, from Ranged through MidRange to Melee.
 */
using UnityEngine;

public enum SpawnLocation
{
    Ranged,
    MidRange,
    Melee
}
