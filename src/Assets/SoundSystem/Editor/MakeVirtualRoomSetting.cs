/*
 * Declares an empty public class; it defines no members or behavior.
 */
using UnityEngine;
using UnityEditor;

public class MakeVirtualRoomSetting {
}
