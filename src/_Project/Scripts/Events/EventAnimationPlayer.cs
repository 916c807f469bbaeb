/*
 * Event step that, on its first update frame, plays the Animation component of GOToAnimate, or
 * only logs when it is unassigned, and completes at once without waiting for the animation to end.
 */
using UnityEngine;

public class EventAnimationPlayer : BaseEventLogic
{
	bool playedAnimation = false;

	[Tooltip("Use either this to play animation")]
	[SerializeField]
	private GameObject GOToAnimate;

	float endTimer;

	protected override void EventUpdate()
	{
		if (playedAnimation == false)
		{
			if (GOToAnimate != null)
			{
				Animation ani = GOToAnimate.GetComponent<Animation>();

				ani.Play();
			}
			else
				Debug.Log("GOToAnimate is NULL!");

			playedAnimation = true;

			Debug.Log("EventAnimationPlayer is DONE! Disabling itself!");
			
			eventManager.EventComplete();
		}
	}
}
