/*
 * Groups interaction nodes into a list of choices. Choices holds the options, ListEnd handles
 * scrolling past either end of the list, and NothingActive covers the case where no choice is
 * usable.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "InteractionSet", menuName = "Interactions/Set", order = 2)]
public class InteractionSet : ScriptableObject
{
    [Tooltip("List of nodes that the manager will attempt to create as a list")]
    public InteractionNode[] Choices;
    [Tooltip("Node that gets called if the user tries to scroll out of the bounds of the list")]
    public InteractionNode ListEnd;
    [Tooltip("If, for whatever reason, there aren't any nodes that the user could use")]
    public InteractionNode NothingActive;
    [Tooltip("If this list ")]
    public bool useCarousel;
}
