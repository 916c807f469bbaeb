/*
 * Each frame while a cinema move is requested, turns the player toward the destination and moves
 * it there at the request's speeds; exiting the state cancels the request.
 */
using UnityEngine;

public class CinemaPlayerState : PlayerState
{
	public override void ExitState()
	{
		base.ExitState();

		_player.CinemaMove.Request = false;
	}

	public override void UpdateState()
	{
		Player.CinemaMoveRequest request = _player.CinemaMove;

		if (request.Request)
		{
			// MoveTowards snaps onto the destination once within one step, so this check ends the
			// move on the following frame.
			if (_player.transform.position == request.Destination.position)
			{
				request.Request = false;
			}
			else
			{
				Quaternion rotation = Quaternion.LookRotation(request.Destination.position - _player.transform.position);
				if (_player.transform.rotation != rotation)
				{
					_player.transform.rotation = Quaternion.RotateTowards(_player.transform.rotation, rotation, request.RotateSpeed * Time.deltaTime);
				}

				// Doesn't look at entire Quaternion. Just for better visual without having to do 2 axii for the look.
				if (_player.transform.position != request.Destination.position)
				{
					_player.transform.position = Vector3.MoveTowards(_player.transform.position, request.Destination.position, request.MoveSpeed * Time.deltaTime);
				}
			}
		}
	}
}
