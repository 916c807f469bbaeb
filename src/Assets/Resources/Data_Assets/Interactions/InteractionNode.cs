/*
 * Holds the data for one step of an interaction as an asset that can be made from the editor.
 * Nodes link to other nodes through nextNode and cancelNode to form a chain or graph, and a node
 * can start an InteractionSet of choices. Each node carries an ID, a type, a carousel prefab, an
 * audio position and paired main and secondary sound events.
 */
using UnityEngine;

/// <summary>
/// Order 1 lists this entry before the Set entry, which uses order 2, under the same Interactions
/// menu.
/// </summary>
[CreateAssetMenu(fileName = "InteractionNode", menuName = "Interactions/Node", order = 1)]
public class InteractionNode : ScriptableObject
{
    [Tooltip("ID for item, should be unique")]
    public string InteractionID;

    [Tooltip("Type, dictates how a node will be handled")]
    public InteractionTypes Type;

	[Tooltip("The next node, either called automatically, or if the player hits the right trigger")]
	public InteractionNode nextNode;
    [Tooltip("The node that gets called when the user tries to cancel, or if the user fails a condition")]
    public InteractionNode cancelNode;

    [Tooltip("Reference to Prefab that can be created and added to the carosel list")]
    public GameObject CarouselItem;
    [Tooltip("If this node starts an interaction set")]
    public InteractionSet InteractionSet;

    [Tooltip("Which location, relative to the player, the audio should come from")]
    public AudioRelativePositions AudioPosition;
    
	[Space(5)]
    [Header("Sounds")]
    [Tooltip("Male version of Main Sound")]
    public SoundEvent MainSound;
    [Tooltip("Female version of Main Sound")]
    public SoundEvent MainSoundF;
    [Tooltip("ALternative sounds, short sounds for selling items")]
    public SoundEvent SecondarySound;
    [Tooltip("ALternative sound female version")]
    public SoundEvent SecondarySoundF;
    [Tooltip("Sound that plays on transition switch")]
    public SoundEvent transitionSound;

	[Space(5)]
    [Header("Temp items, to be deleted")]
    public int weaponStrengthTEMP;
    public int weaponCostTEMP;
    public string questIDTEMP;

}
