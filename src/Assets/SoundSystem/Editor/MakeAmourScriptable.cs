/*
 * Declares an empty public class with no fields, methods or state.
 */
using UnityEngine;
using UnityEditor;

public class MakeAmourScriptable {
}
