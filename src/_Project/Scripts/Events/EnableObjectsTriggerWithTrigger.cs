/*
 * When a collider tagged Player enters this trigger, activates or deactivates every listed object;
 * with _repeating off it acts only on the first such entry, which _played records.
 */
using UnityEngine;

public class EnableObjectsTrigger : MonoBehaviour
{
	enum eAction
	{
		Enable,
		Disable
	}

	[SerializeField]
	private eAction _action;
	[SerializeField]
	private GameObject[]		_objects;
	[SerializeField]
	private bool				_repeating = true;
	private bool				_played;


	private void				OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (_repeating == true || (_repeating == false && _played == false))
			{
				for (int i = 0; i < _objects.Length; i++)
				{
					if (_action == eAction.Enable)
						_objects[i].SetActive(true);
					else if (_action == eAction.Disable)
						_objects[i].SetActive(false);
				}
				_played = true;
			}
		}
	}
}
