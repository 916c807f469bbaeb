using UnityEngine;

public abstract class PlayerState : MonoBehaviour
{
	protected Player _player = null;

	public virtual void Initialize(Player player)
	{
		_player = player;
	}

	// when entering a state
	public virtual void EnterState()
	{
	}

	// performed per frame while in state
	public virtual void UpdateState()
	{
	}

	// when exiting a state
	public virtual void ExitState()
	{
	}

	// notify when the opponent has been hit
	public virtual void NotifyHitOpponent()
	{
	}
}
