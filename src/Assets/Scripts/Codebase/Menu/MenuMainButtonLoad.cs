using UnityEngine;
using System.Collections;

public abstract class MenuMainButtonLoad : MenuMainButton
{
	[SerializeField]
	MusicTransitionList _transitionMusic;

	[SerializeField]
	CanvasGroup _canvas;

	/// <summary>
	/// Start coroutine to fade out the canvas and transition the music then load.
	/// </summary>
	public override void Submit()
	{
		StartCoroutine(ProcessSubmit());
	}
	
	/// <summary>
	/// Waits to load the game and transition in music
	/// </summary>
	/// <returns>The submit.</returns>
	IEnumerator ProcessSubmit()
	{
		// Don't let anymore be clicked
		_canvas.interactable = false;

		MusicManager.StartTransition(_transitionMusic);

		float timer = 2;
		float totalTime = 2;
		while (timer >= 0)
		{
			_canvas.alpha = Mathf.Lerp(0, 1, timer / totalTime);
			yield return null;

			timer -= Time.deltaTime;
		}

		while (!MusicManager.TransitionOutComplete)
		{
			yield return null;
		}

		SceneController.LoadScene(LevelName);
	}

	protected abstract string LevelName
	{
		get;
	}
}
