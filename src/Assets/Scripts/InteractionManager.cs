using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a node-based conversation. Triggering a node plays its sound and sets cooldown to that
/// sound's length. When the cooldown runs out, Update acts on the node's Type. Input is ignored
/// until then.
/// </summary>
public class InteractionManager : MonoBehaviour {

    //tracker for the currently active InteractionSet
    [SerializeField]private InteractionSet activeSet;
    //tracker for the currently active node
    [SerializeField]private InteractionNode activeNode = null;
    //tracker for the node currently selected
    [SerializeField]private InteractionNode selectedNode;
    //tracker for which index out of available nodes is current
    private int currentSelectionIndex;
    //timer till next prompt should happen
    private float cooldown = 0.0f;
    //list of nodes that are available to select
    private List<InteractionNode> AvailableNodes = new List<InteractionNode>();

    //indicator for if the user has started a selection, prevents the initial audio of the first selection from being missed
    private bool selectionWait = true;

    //weapon from the carosel that is being bought
    private InteractionNode weaponData;
    private List<string> DEBUG_COMPELETEDQUESTS = new List<string>();
    private InteractionNode lastSelected;
    //list of nodes that have been played
    private List<InteractionNode> checkedNodes = new List<InteractionNode>();

    [SerializeField] private CaroselManager carosel;
    [SerializeField] private GameObject caroselVisuals;
    [SerializeField] private LightController lightController;
    [SerializeField] private CrossfadeController crossfadeController;
    public bool TESTFBOOL = false;

    #region debug
    [Header("DEBUG ELEMENTS")]
    [SerializeField]private bool showDebug = true;
    [SerializeField]private int DEBUG_GOLD = 1000;
    [SerializeField]private int DEBUG_WEAPONSTRENGTH = 1;
    #endregion


    //Transition over from a interactionNode to a InteractionSet
    public void StartChoiceList(InteractionSet newSet) {
        // This must run before the new set is assigned, because clearList sets activeSet to null
        // and would drop the new set.
        clearList();//flush out list

        activeSet = newSet;//asign the incoming InteractionSet to the active variable
        currentSelectionIndex = 0;//make sure the selection index is set to zero

        //loop through all possible coices add them to the selection pool, if they are applicable
        for (int a = 0; a < newSet.Choices.Length; a++) {
            
            //account for the item buying state, verifies that the incoming weapon stregth is greater than current weapon strength
            Debug.Log("Choice " + newSet.Choices[a].weaponStrengthTEMP + " " + DEBUG_WEAPONSTRENGTH);
            // Only two choice types can enter the pool. Sale items must be stronger than the
            // current weapon, and quests must not be completed. Any other type is never offered.
            if(newSet.Choices[a].Type == InteractionTypes.SaleItem && newSet.Choices[a].weaponStrengthTEMP > DEBUG_WEAPONSTRENGTH)
                AvailableNodes.Add(newSet.Choices[a]);
            //account for quest completion, verifies that the quest has not been completed yetz
            else if (newSet.Choices[a].Type == InteractionTypes.Quest && !DEBUG_COMPELETEDQUESTS.Contains(newSet.Choices[a].questIDTEMP))
                AvailableNodes.Add(newSet.Choices[a]);

            // When the node moved to last time is added again, the selection starts on it. The
            // index points into AvailableNodes, not into Choices, because filtered choices shift
            // positions.
            if (lastSelected != null && AvailableNodes.Count > 0 && AvailableNodes[AvailableNodes.Count-1] == lastSelected) {
                Debug.Log("Set preselected!");
                currentSelectionIndex = (AvailableNodes.Count - 1);
            }
        }

        //if the set is setup to use the carosel show it and activate the first selectable
        if(newSet.useCarousel) {
            caroselVisuals.SetActive(true);
            crossfadeController.SwapIn(-1);
            //makes sure that the carosel assets are on
            carosel.gameObject.SetActive(true);
            GameObject dummyVisual;
            Transform[] tempCarouselArray = new Transform[AvailableNodes.Count];
            for(int a = 0; a < AvailableNodes.Count; a++) {
                dummyVisual = Instantiate(AvailableNodes[a].CarouselItem);
                tempCarouselArray[a] = dummyVisual.transform;
            }
            // The same index is passed so that the carosel's front item matches the current
            // selection.
            carosel.setupCarousel(tempCarouselArray, currentSelectionIndex);
            // The first input after the list appears only plays the current entry and does not
            // move the selection.
            selectionWait = true;
        }

        //if there is nothing to select trigger the set's fallback node
        if(AvailableNodes.Count == 0) {
            // With nothing to offer, the set's fallback node runs instead of an empty list.
            triggerNode(activeSet.NothingActive);
        }
    }

    private void Update() {

        //constantly check for the interaction button presses
        Interaction();

        //if the timer is greater than 0 do nothing
        if(cooldown > 0) {
            // Nothing happens while the countdown runs. The type action fires only on the frame
            // the cooldown drops below zero.
            cooldown -= Time.deltaTime;
        }
        //once we hit right below zero use the buffer to trigger the actual event
        else if(cooldown < 0) {
            // Resetting to zero makes the action run once per countdown and not again on every
            // frame.
            cooldown = 0;
            switch (activeNode.Type) {
                case InteractionTypes.Quit:
                    lightController.DuckLights();
                    // Leaving clears the preselection and the played-node record, so the next
                    // conversation starts on the first entry and plays every MainSound again.
                    lastSelected = null;
                    AvailableNodes.Clear();
                    checkedNodes = new List<InteractionNode>();
                    crossfadeController.SwapOut(-1);
                    PlayerManager.SwitchControlType(ControlType.Locomotion);
                    break;
                case InteractionTypes.Blank:
                    triggerNode(activeNode.nextNode);
                    break;
                case InteractionTypes.Decision:
                    break;
                case InteractionTypes.Blurb:
                    triggerNode(activeNode.nextNode);
                    break;
                //if its a choice check if the choice list has yet to be filled out, or if its a regular trigger
                case InteractionTypes.Choices:
                    Debug.Log("Gets here");
                    // On the first pass the list is empty, so it is built from the node's set.
                    // Once the list exists, a selected ListEnd node is replaced by the current
                    // entry again.
                    if (AvailableNodes.Count == 0) {
                        Debug.Log("Gets to this point");
                        StartChoiceList(activeNode.InteractionSet);
                    }
                    else if (selectedNode.Type == InteractionTypes.ListEnd) {
                        selectNode(AvailableNodes[currentSelectionIndex]);
                    }
                    break;
                case InteractionTypes.SaleItem:
                    // When the cost is higher than the gold held, the cancel node runs instead of
                    // the next node.
                    if (activeNode.weaponCostTEMP > DEBUG_GOLD)
                        triggerNode(activeNode.cancelNode);
                    else
                        triggerNode(activeNode.nextNode);
                    break;
                case InteractionTypes.Purchase:
                    crossfadeController.JustFadeOut(.1f);
                    // The purchase uses weaponData, which was stored when the sale item was
                    // activated. It does not use the active Purchase node.
                    DEBUG_WEAPONSTRENGTH = weaponData.weaponStrengthTEMP;
                    DEBUG_GOLD -= weaponData.weaponCostTEMP;
                    lightController.DuckLights();
                    // The list and carosel are cleared before the next node is triggered, and
                    // lastSelected is reset, so a following list starts at its first entry.
                    clearList();
                    carosel.clearCarousel();
                    triggerNode(activeNode.nextNode);
                    lastSelected = null;
                    break;
                case InteractionTypes.Quest:
                    break;
                case InteractionTypes.ListEnd:
                    Debug.Log("List End");
                    break;
            }
        }
        else
            cooldown = 0;
    }

    //clear all nodes in the AvailableNodes list
    public void clearList() {
        AvailableNodes.Clear();
        // This only does anything while a set is active. The carosel object is hidden even for
        // sets that did not use it.
        if(activeSet != null) {
            if(activeSet.useCarousel)
            carosel.clearCarousel();
            carosel.gameObject.SetActive(false);
            activeSet = null;
        } 
    }

    //Take the user from the choicelist to the activation of the followup node
    public void ActivateCurrentNode() {
        // The sale item is remembered here because the Purchase node reached later no longer
        // refers to it.
        if (selectedNode.Type == InteractionTypes.SaleItem)
            weaponData = selectedNode;
        triggerNode(selectedNode.nextNode);
    }

    //swap the passed in node to the active node and play the active nodes first sound
    public void triggerNode(InteractionNode node) {
        
        activeNode = node;
        Debug.Log(node.InteractionID);
        if (activeNode.MainSound != null) {
            Debug.Log("Time out " + activeNode.MainSound.LongestLength);
            Debug.Log(activeNode.MainSound.name);
            // The wait matches the longest clip, so input and the next step hold until the sound
            // would have finished. A node without sound waits a fixed 1 second.
            cooldown = activeNode.MainSound.LongestLength;

            // When the F variant is played, the cooldown still comes from MainSound's length.
            if (TESTFBOOL && activeNode.MainSoundF != null) {

                SoundManager.PlaySound(activeNode.MainSoundF, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(activeNode.AudioPosition), 0, true);
            }
            else {
                SoundManager.PlaySound(activeNode.MainSound, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(activeNode.AudioPosition), 0, true);
            }
        }
        else {
            Debug.Log("No audio");
            cooldown = 1.0f;
        }
    }


    private void selectNode(InteractionNode node) {
        selectedNode = node;
        // The first selection of a node plays MainSound and records the node. Later selections
        // play SecondarySound, or wait 1 second when there is none. Here the cooldown follows the
        // variant actually played.
        if (!checkedNodes.Contains(selectedNode)) {
            if (selectedNode.MainSound != null) {
                cooldown = selectedNode.MainSound.LongestLength;

                if (TESTFBOOL && selectedNode.MainSoundF != null) {

                    SoundManager.PlaySound(selectedNode.MainSoundF, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(selectedNode.AudioPosition), 0, true);
                }
                else {
                    SoundManager.PlaySound(selectedNode.MainSound, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(selectedNode.AudioPosition), 0, true);
                }
            }
            else {
                Debug.Log("No audio");
                cooldown = 1.0f;
            }
            checkedNodes.Add(selectedNode);
        }
        else {
            if (selectedNode.SecondarySound != null) {
                if (TESTFBOOL && selectedNode.SecondarySoundF != null) {
                    cooldown = selectedNode.SecondarySoundF.LongestLength;
                    SoundManager.PlaySound(selectedNode.SecondarySoundF, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(selectedNode.AudioPosition), 0, true);
                }
                else {
                    cooldown = selectedNode.SecondarySound.LongestLength;
                    SoundManager.PlaySound(selectedNode.SecondarySound, GetInstanceID(), RelativeAudioRigHandler.Instance.getTransform(selectedNode.AudioPosition), 0, true);
                }
            } else {
                Debug.Log("No audio");
                cooldown = 1.0f;
            }
        }
    }

    //Take input from the triger buttons on the controll and trigger function on manager for all of them
    private void Interaction() {
        // All input waits for the cooldown, so a prompt cannot be skipped or talked over.
        if (cooldown > 0)
            return;
        Vector2 ThumbStickPos = InputManager.GetTwoAxis("Move", InputPriority.Game);
        // Cancel is checked before confirm. Pressing both counts as cancel, and each branch
        // returns, so at most one action happens per frame.
        if (InputManager.GetAxis("MenuCancel", InputPriority.Game) > 0.5f || InputManager.GetButton("MenuCancelHeld", InputPriority.Game, false)) {
            onLeftTrigger();
            return;
        }
        if (InputManager.GetAxis("MenuConfirm", InputPriority.Game) > 0.5f || InputManager.GetButton("MenuConfirmHeld", InputPriority.Game, false)) {
            onRightTrigger();
            return;
        }

        // A stick move only changes the selection while a list is open on a Choices node.
        if(AvailableNodes.Count > 0 && activeNode.Type == InteractionTypes.Choices) {
            // The 0.2 dead zone keeps slight stick drift from moving the selection.
            if (ThumbStickPos.x < -0.2f) {
                onThumbLeft();
            } else if (ThumbStickPos.x > 0.2f)
                onThumbRight();
        }
    }

    private void PurchaseActive() {
    }

    public void onRightTrigger() {
        // The first confirm after a list appears only plays the current entry. It does not
        // activate anything.
        if (selectionWait && AvailableNodes.Count > 0) {
            selectionWait = false;
            selectNode(AvailableNodes[currentSelectionIndex]);
            return;
        }

        Debug.Log("ON Right Trigger");

        if ((activeNode == null))
            return;
        // Inside a list, the selected entry's next node is followed. Anywhere else, the active
        // node's next node is followed.
        if (AvailableNodes.Count > 0 && activeNode.Type == InteractionTypes.Choices) {
            if (selectedNode.nextNode != null)
                ActivateCurrentNode();
        } else {
            if (activeNode.nextNode != null)
                triggerNode(activeNode.nextNode);
        }
    }

    public void onLeftTrigger() {
        Debug.Log("ON Left Trigger");
        if (activeNode.cancelNode != null)
            triggerNode(activeNode.cancelNode);
    }

    public void onThumbLeft() {
        if(selectionWait) {
            selectionWait = false;
            selectNode(AvailableNodes[currentSelectionIndex]);
            return;
        }
        // The list does not wrap. Moving past the first entry selects the set's ListEnd node, and
        // the carosel does not turn.
        if (currentSelectionIndex > 0) {
            currentSelectionIndex--;
            if (activeSet.useCarousel)
                carosel.rotateTheCarouselLeft();

            // Recorded so that StartChoiceList reopens on this entry next time.
            lastSelected = AvailableNodes[currentSelectionIndex];

            if (activeNode.transitionSound != null)
                SoundManager.PlaySound(activeNode.transitionSound, GetInstanceID(), carosel.transform, 0, true);
            selectNode(AvailableNodes[currentSelectionIndex]);
        }
        else
            selectNode(activeSet.ListEnd);
    }

    public void onThumbRight() {
        if (selectionWait) {
            selectionWait = false;
            selectNode(AvailableNodes[currentSelectionIndex]);
            // Only the first right push fades the carosel items in.
            carosel.playFade();
            return;
        }
        if (currentSelectionIndex < (AvailableNodes.Count) - 1) {
            currentSelectionIndex++;
            if (activeSet.useCarousel)
                carosel.rotateTheCarouselRight();

            lastSelected = AvailableNodes[currentSelectionIndex];

            if (activeNode.transitionSound != null)
                SoundManager.PlaySound(activeNode.transitionSound, GetInstanceID(), carosel.transform, 0, true);
            selectNode(AvailableNodes[currentSelectionIndex]);
        }
        else
            selectNode(activeSet.ListEnd);
    }


    //debug buttons for the interaction controls
    void OnGUI() {
        if(!showDebug) {
            return;
        }
        if (activeNode == null)
            return;

        if (activeNode.cancelNode != null)
            if (GUI.Button(new Rect(10, 40, 150, 20), "LeftTrigger")) {
                triggerNode(activeNode.cancelNode);
            }

        if(AvailableNodes.Count > 0 && activeNode.Type == InteractionTypes.Choices) {
            if (selectedNode != null) {
                if (checkedNodes.Contains(selectedNode)) {
                    GUI.TextField(new Rect(10, 10, 450, 20), selectedNode.InteractionID + " -- " + cooldown);
                }
                else {
                    GUI.TextField(new Rect(10, 10, 450, 20), selectedNode.InteractionID + " short -- " + cooldown);
                }

                // While the cooldown runs, returning here also hides the stick buttons below, not
                // just the confirm button.
                if (cooldown > 0)
                    return;
                if (selectedNode.nextNode != null) {
                    if (GUI.Button(new Rect(170, 40, 150, 20), "RightTrigger")) {

                        ActivateCurrentNode();
                    }
                }
            }
            if (GUI.Button(new Rect(10, 120, 150, 20), "Right Stick Left")) {
                onThumbLeft();
            }
            if (GUI.Button(new Rect(10, 140, 150, 20), "Right Stick Right")) {
                onThumbRight();
            }
        } else {
            GUI.TextField(new Rect(10, 10, 450, 20), activeNode.InteractionID + " -- " + cooldown);
            if (cooldown > 0)
                return;
            if (activeNode.nextNode != null) {
                if (GUI.Button(new Rect(170, 40, 150, 20), "RightTrigger")) {

                    triggerNode(activeNode.nextNode);
                }
            }
        }
    }
}
