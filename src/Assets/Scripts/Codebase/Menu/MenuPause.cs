/*
 * Pausing shows a menu in front of the head, pauses all sounds and sets timeScale to 0; the public
 * CloseMenu reverses all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : Manager<MenuPause>
{
	[SerializeField]
	GameObject _pauseMenu;

	bool _on;

	[SerializeField]
	Vector3 _menuOffset = Vector3.zero;

	void Update()
	{
		if (!_on && !GameManager.InMenu && InputManager.GetButton("MenuPause", InputPriority.Game, false))
		{
			OpenMenu();
		}
	}

	void OpenMenu()
	{
		Transform headT = CameraManager.HeadMove.transform;
		_on = true;

		SoundManager.PauseAllSounds(true);
		// _menuOffset is rotated by the head's rotation, so the offset is measured along the
		// head's own axes.
		_pauseMenu.transform.SetPositionAndRotation(
			headT.position + headT.rotation * _menuOffset,
			headT.rotation);

		_pauseMenu.SetActive(true);
		Time.timeScale = 0;
	}

	public void CloseMenu()
	{
		_on = false;

		SoundManager.PauseAllSounds(false);
		_pauseMenu.SetActive(false);
		Time.timeScale = 1;
	}
}
