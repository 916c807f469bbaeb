/*
 * Activates every object in _objects on each frame that InputManager reports _inputAction at Game
 * priority.
 */
using UnityEngine;

public class EnableObjectsOnInput : MonoBehaviour
{
	[SerializeField]
	private string				_inputAction;
	[SerializeField]
	private GameObject[]		_objects;


	private void					Update()
	{
		if (InputManager.GetButton(_inputAction, InputPriority.Game, false) == true)
		{
			for (int i = 0; i < _objects.Length; i++)
				_objects[i].SetActive(true);
		}
	}
}
