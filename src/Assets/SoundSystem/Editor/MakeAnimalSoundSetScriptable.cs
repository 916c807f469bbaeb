/*
 * Declares an empty public class; it holds no members or behavior.
 */
using UnityEngine;
using UnityEditor;

public class MakeAnimalSoundSetScriptable {
}
