using System.Collections;
using UnityEngine;

/// <summary>
/// Character script for NPC on the player's side
/// </summary>
public class NPC : Character
{
	#region Inspector
	[Header("Sound Sources")]

	[SerializeField]
	Transform _head;

	[SerializeField]
	Transform _feet;

	[Header("MovementSpeed")]
	[SerializeField]
	[EnumArray(typeof(eMoveType))]
	float[] _moveSpeeds;

	[SerializeField]
	MovementSet _movementSet;

	[Header("Armour")]
	[SerializeField]
	Armour _armourSet;
	#endregion

	#region Member Variables
	Coroutine _movingRoutine;

	[SerializeField]
	float _acceleration = 0.5f;

	float destinationThreshold = 0.1f;
	#endregion

	#region Inherited
	/// <summary>
	/// Return player faction
	/// </summary>
	public override eFaction Faction
	{
		get
		{
			return eFaction.Player;
		}
	}

	/// <summary>
	/// No voice on an NPC at all
	/// </summary>
	public override VoiceSet VoiceSet
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Head params for using a character as a listener
	/// </summary>
	public override Transform Head
	{
		get
		{
			return _head;
		}
	}

	/// <summary>
	/// No body on this character i.e. listener control
	/// </summary>
	public override Transform Body
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Feet params for using a character as a listener
	/// </summary>
	public override Transform Feet
	{
		get
		{
			return _feet;
		}
	}

	/// <summary>
	/// Get my movementset
	/// </summary>
	public override MovementSet MovementSet
	{
		get
		{
			return _movementSet;
		}
	}

	/// <summary>
	/// Get my armourset
	/// </summary>
	public override Armour ArmourSet
	{
		get
		{
			return _armourSet;
		}
	}
	#endregion

	#region Cinematic Movement
	/// <summary>
	/// Moves to a position.
	/// </summary>
	/// <param name="destination">Destination.</param>
	/// <param name="moveType">Movetype for speed.</param>
	/// <param name="useSmoothStep">If set to <c>true</c> use smoothstep and cause acceleration.</param>
	public void MoveToPostion(Vector3 destination, eMoveType moveType, bool useSmoothStep)
	{
		// Only one movement coroutine runs at a time, so a new call replaces the move in progress.
		if (_movingRoutine != null)
		{
			StopCoroutine(_movingRoutine);
		}
		_movingRoutine = StartCoroutine(MoveToPosition(destination, moveType, useSmoothStep));
	}

	/// <summary>
	/// Moves to the destination on the ground plane, accelerating and decelerating when smoothstep is used
	/// </summary>
	/// <returns>The to position.</returns>
	/// <param name="destination">Destination.</param>
	/// <param name="moveType">Move type.</param>
	/// <param name="useSmoothStep">If set to <c>true</c> use smoothstep.</param>
	IEnumerator MoveToPosition(Vector3 destination, eMoveType moveType, bool useSmoothStep)
	{
		_moveType = moveType;

		// Speed
		float speed = _moveSpeeds[(int)moveType];

		// make sure the height is equal
		Vector3 destination2D = new Vector3(destination.x, 0, destination.z);

		// Calculate direction
		Vector3 direction = (destination2D - position2D).normalized;

		// To start to decrease the speed, then we need the distance for the speed to reach zero.
		float stopDistance = speed * speed / (2 * _acceleration);

		// stopDistance above is v²/(2a): speed 2 with acceleration 0.5 gives 4 units to brake from
		// full speed.
		float currentSpeed = 0;

		// Don't move too far or the speed will kill us before it's over
		if (Vector3.Distance(position2D, destination2D) < stopDistance * 2)
		{
			// Under twice the stop distance there is no room to reach full speed and brake again,
			// so the move runs at constant speed.
			useSmoothStep = false;
		}

		while (true)
		{
			float currentDistance = Vector3.Distance(position2D, destination2D);

			// MoveTowards never overshoots, so the loop ends once the ground distance falls under
			// 0.1.
			if (currentDistance < destinationThreshold)
			{
				break;
			}

			if (useSmoothStep)
			{
				if (currentDistance <= stopDistance)
				{
					// Caps speed at sqrt(2·a·d), the most that can still brake to zero over the
					// distance left; Min keeps it from rising while braking.
					currentSpeed = Mathf.Min(currentSpeed, Mathf.Sqrt(2 * _acceleration * currentDistance));
				}
				else
				{
					// Speed rises by _acceleration per second, up to the speed of the move type.
					currentSpeed = Mathf.Clamp(currentSpeed + _acceleration * Time.deltaTime, 0, speed);
				}
			}
			else
			{
				currentSpeed = speed;
			}

			// destination2D has y 0, so this also pulls the height toward zero, while the distance
			// checks ignore height.
			transform.position = Vector3.MoveTowards(transform.position, destination2D, currentSpeed * Time.deltaTime);

			yield return null;
		}

		// Cleared only on arrival; a routine stopped by a new call never reaches this line.
		_movingRoutine = null;
	}

	/// <summary>
	/// Position flattened to y 0 so distances compare only the ground plane.
	/// </summary>
	Vector3 position2D
	{
		get
		{
			return new Vector3(transform.position.x, 0, transform.position.z);
		}
	}
	#endregion
}
