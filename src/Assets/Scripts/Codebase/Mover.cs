using UnityEngine;
using System.Collections;

/// <summary>
/// Moves with a sound coming out of it
/// </summary>
public class Mover : MonoBehaviour
{
	[SerializeField]
	SoundEvent _sound;

	Coroutine _movingRoutine;
	float _fadeTime;

	/// <summary>
	/// Is it moving to a position?
	/// </summary>
	public bool Moving
	{
		get
		{
			return _movingRoutine != null;
		}
	}

	/// <summary>
	/// Move this to a position. Stop and restart if we're already moving
	/// </summary>
	/// <param name="destination">End point.</param>
	/// <param name="moveSpeed">Move speed.</param>
	/// <param name="fadeTime">Fade time for sound.</param>
	public void MoveToPostion(Vector3 destination, float moveSpeed, float fadeTime)
	{
		if (_movingRoutine != null)
		{
			StopCoroutine(_movingRoutine);
			SoundManager.StopSound(_sound, GetInstanceID(), _fadeTime);
		}
		_movingRoutine = StartCoroutine(MoveToPosition(destination, moveSpeed, fadeTime));
	}

	/// <summary>
	/// Moves to the given destination.
	/// </summary>
	/// <returns>The to position.</returns>
	/// <param name="destination">End point.</param>
	/// <param name="moveSpeed">Move speed.</param>
	/// <param name="fadeTime">Fade time for sound.</param>
	IEnumerator MoveToPosition(Vector3 destination, float moveSpeed, float fadeTime)
	{
		_fadeTime = fadeTime;

		SoundManager.PlaySound(_sound, GetInstanceID(), transform, fadeTime);

		while (Vector3.Distance(destination, transform.position) > Mathf.Epsilon)
		{
			transform.position = Vector3.MoveTowards(transform.position, destination, moveSpeed * Time.deltaTime);
			yield return null;
		}

		SoundManager.StopSound(_sound, GetInstanceID(), fadeTime);

		_movingRoutine = null;
	}
}
