/*
 * When the player's own collider enters this trigger and it is not marked as an event trigger,
 * switches input to UI control and hands the configured node to the interaction manager.
 */
using UnityEngine;

public class InteractionTrigger : MonoBehaviour {

    [SerializeField]private InteractionNode targetNode;
    [SerializeField]private InteractionManager interactionManager;
    [SerializeField]
    [Tooltip("Set to true if this is used for the Event Manager")]
    private bool eventTrigger;
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnTriggerEnter(Collider other) {
        if (other.gameObject == PlayerManager.Player.gameObject) {
            if (!eventTrigger) {
                PlayerManager.SwitchControlType(ControlType.UI);
                interactionManager.triggerNode(targetNode);
            }
        }
    }
}
