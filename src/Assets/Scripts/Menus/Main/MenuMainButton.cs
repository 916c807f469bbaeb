/*
 * Holds a button's spoken prompt; subclasses override Submit to act on confirmation.
 */
using UnityEngine;

public class MenuMainButton : MonoBehaviour {

	[SerializeField]
	private SoundEvent _soundPrompt;
	public SoundEvent SoundPrompt { get { return _soundPrompt; } }

	public virtual void Submit() {}
}
