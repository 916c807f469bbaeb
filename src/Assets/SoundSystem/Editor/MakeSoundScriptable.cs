/*
 * Declares an empty public class carrying no fields, methods or state.
 */
using UnityEngine;
using UnityEditor;

public class MakeSoundScriptable {
}
