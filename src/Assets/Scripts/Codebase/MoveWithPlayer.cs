using UnityEngine;

/// <summary>
/// Turn me on to move with specified thing on the player
/// </summary>
public class MoveWithPlayer : MonoBehaviour
{
	[SerializeField]
	Player.eSoundSources _playerSource;

	Transform _playerT;

	void Start()
	{
		_playerT = PlayerManager.Player.SoundSource(_playerSource);
	}

	void LateUpdate()
	{
		transform.position = _playerT.position;
		transform.rotation = _playerT.rotation;
	}
}
