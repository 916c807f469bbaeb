/*
 * Overrides nothing, so entering, updating, exiting and hit notices all do nothing here.
 */
using UnityEngine;

public class UIPlayerState : PlayerState
{
}
