/*
 * Copies the player's head sound-source transform onto the head-move transform every frame; the
 * head-look transform is only exposed here, never moved.
 */
using UnityEngine;

public class CameraManager : Manager<CameraManager>
{
	#region Fields

	[SerializeField] private Camera _camera;

	[SerializeField] private Transform _headMove;

	[SerializeField] private Transform _headLook;
	
	private Transform _playerHead;

	#endregion

	#region Properties

	public static Transform HeadMove
	{
		get
		{
			return Instance._headMove;
		}
	}

	public static Transform HeadLook
	{
		get
		{
			return Instance._headLook;
		}
	}

	#endregion

	#region Implementation

	private void Awake()
	{
		// Needs PlayerManager.Player to exist already when this Awake runs.
		_playerHead = PlayerManager.Player.SoundSource(Player.eSoundSources.HeadNoLook);
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the copy picks up the head's final pose for the
	/// frame.
	/// </summary>
	private void LateUpdate()
	{
		_headMove.position = _playerHead.position;
		_headMove.rotation = _playerHead.rotation;
	}

	#endregion

}
