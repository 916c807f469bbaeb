/*
 * Test component that, each frame, plays one of three sound events on a key chosen by control
 * (Tab, 0 or 9), then sways the object.
 */
using UnityEngine;

public class TestingWrapper : MonoBehaviour
{
	public float moveLocation;
	public SoundEvent soundEvent;
	public SoundEvent soundEvent1;
	public SoundEvent soundEvent2;
	public int control = 0;
	
	void Update ()
	{
		if (control == 0 && Input.GetKeyDown(KeyCode.Tab))
			SoundManager.PlaySound(soundEvent, GetInstanceID(), transform);
		
		if(control == 1 && Input.GetKeyDown(KeyCode.Alpha0))
			SoundManager.PlaySound(soundEvent1, GetInstanceID(), transform);
		if(control == 2 && Input.GetKeyDown(KeyCode.Alpha9))
			SoundManager.PlaySound(soundEvent2, GetInstanceID(), transform);

		// x swings between -moveLocation and moveLocation; y and z stay at 0 and 4.
		transform.position = new Vector3(Mathf.Sin(Time.time) * -moveLocation, 0f, 4f);
	}
}
