/*
 * Asset describing one force feedback effect: a strength from 0 to 1, a duration, and optional
 * looping with a wait between repeats, all read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FroceFeedback.asset", menuName = "Force Feedback")]
public class ForceFeedback : ScriptableObject {
	[SerializeField, Range(0, 1)]
	private float _strength;

	[SerializeField]
	private float _time;

	[Header("Looping")]
	[SerializeField]
	private bool _loop;

	[SerializeField]
	private float _waitTime;

	public float Strength {
		get {
			return _strength;
		}
	}

	public float Time {
		get {
			return _time;
		}
	}

	public bool Loop {
		get {
			return _loop;
		}
	}

	public float WaitTime {
		get {
			return _waitTime;
		}
	}

	/// <summary>
	/// StrengthTimer and WaitTimer are the only writable state and have no logic here; because they
	/// live on the asset, every user of the same asset shares them.
	/// </summary>
	public float StrengthTimer {
		get; 
		set;
	}
	public float WaitTimer {
		get; 
		set;
	}
}
