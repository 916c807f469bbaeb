/*
 * Event step that starts saving SceneController.CurrentLevel and completes on the first update
 * frame in which PlatformManager.Saving is false.
 */
using UnityEngine;

public class EventManualSave : BaseEventLogic
{
	bool saveCalled = false;


	protected override void		EventStart()
	{
		base.EventStart();
		saveCalled = true;
		Debug.Log("Save started");
		PlatformManager.SaveGame(SceneController.CurrentLevel);
	}
	protected override void		EventUpdate()
	{
		if (PlatformManager.Saving == false && saveCalled == true)
		{
			saveCalled = false;
			Debug.Log("Save done");
			eventManager.EventComplete();
		}
	}
}
