/*
 * Event step that plays an optional intro dialogue line and then waits for MenuConfirm or
 * MenuCancel; it activates the matching object if one is assigned, stops the line and completes.
 */
using UnityEngine;

public class EventConfirmation : BaseEventLogic
{
	[SerializeField]
	private GameObject	_confirmObject;
	[SerializeField]
	private GameObject	_cancelObject;
	[SerializeField]
	DialogueLine		_introDialogue;
	private float		_lastHorizontal;


	protected override void	EventStart()
	{
		base.EventStart();
		if (_introDialogue.soundEvent != null)
			_introDialogue.PlayLine(GetInstanceID());
	}
	protected override void	EventUpdate()
	{
		// An axis value of at least 0.9 counts as a press; confirm is tested first, so it wins
		// when both are held in the same frame.
		if (InputManager.GetAxis("MenuConfirm", InputPriority.Game) >= 0.9f ||
			InputManager.GetButton("MenuConfirm", InputPriority.Game, false) == true)
		{
			if (_confirmObject)
				_confirmObject.SetActive(true);
			ConfirmationFinished();
		}
		else if (InputManager.GetAxis("MenuCancel", InputPriority.Game) >= 0.9f ||
				InputManager.GetButton("MenuCancel", InputPriority.Game, false) == true)
		{
			if (_cancelObject)
				_cancelObject.SetActive(true);
			ConfirmationFinished();
		}
	}
	/// <summary>
	/// Stops the intro line under the same instance ID that started it, before handing control back
	/// to the manager.
	/// </summary>
	private void			ConfirmationFinished()
	{
		if (_introDialogue.soundEvent != null)
			_introDialogue.StopLine(GetInstanceID());
		eventManager.EventComplete();
	}
}
