/*
 * Runs an audio-only choice menu. The player steps through the choices with vertical input, and
 * each choice voices its dialogue lines and then an optional prompt. Confirming enables that
 * choice's object and completes the event, while cancelling either plays a decline line or exits
 * through a cancel object. EventStart completes at once when no choice is valid. EventUpdate runs
 * a per-frame state machine over _currentChoice, _currentDialogue and _choiceState, and
 * CancelChoiceAudio resets them so the next frame starts the newly selected choice.
 */
using System;
using UnityEngine;

public class EventChoice : BaseEventLogic
{
	enum eChoiceState
	{
		IntroChoice,     // Playing intro dialog
			NewChoice,   // Started a new choice. Keep double pressing to stop current audio
			PlayingChoice, // Playing regular dialogue
			PlayingPrompt, // Playing prompt dialogue
			/// <summary>
			/// Choice dialogue and prompt are done, or there was none; confirm and cancel now act
			/// on the current choice.
			/// </summary>
			Waiting
	}

	[Serializable]
	struct Choice
	{
		public ChoiceDialogue[] dialogues;
		public ChoiceDialogue secondaryDialogue;
		public ChoiceDialogue declineDialogue;
		public GameObject      enableObject;
		public StoryFlag primaryPlayed;
		public StoryFlag       storyFlag;
		public bool flagPlayCondition;
	}

	// Used to play different dialogs based on player position
	[Serializable]
	struct ChoiceDialogue
	{
		public SoundEvent soundEvent;
		[SerializeField]
		private Player.eSoundSources soundOverride;
		[SerializeField]
		private Transform soundSource;

		/// <summary>
		/// Controller plays from the assigned soundSource transform; any other override asks the
		/// player for that source. The instance id keys the sound so it can be polled or stopped
		/// later.
		/// </summary>
		public void PlayDialogue(int id)
		{
			if (soundOverride == Player.eSoundSources.Controller)
			{
				SoundManager.PlaySound(soundEvent, id, soundSource, 0, true);
			}
			else
			{
				SoundManager.PlaySound(soundEvent, id, PlayerManager.Player.SoundSource(soundOverride), 0, true);
			}
		}
	}

	[Header("Intro")]
	[SerializeField]
	private DialogueLine _introDialogue;

	[Header("Choices")]
	[SerializeField]
	private Choice[]          _choices;
	[Header("Prompt")]
	[SerializeField]
	private ChoiceDialogue          _prompt;
	[Header("Sound Effects")]
	[SerializeField]
	private SoundEvent        _endOfListSoundEvent;
	[SerializeField]
	private SoundEvent        _selectSoundEvent;
	[Header("Interrupt")]
	[SerializeField]
	private float             _cancelFadeTime;
	[Header("Cancel")]
	[SerializeField]
	private GameObject        _cancelObject;
	[SerializeField]
	private GameObject        _noChoicesObject;
	/// <summary>
	/// -1 means nothing is selected yet, so a forward FindChoice scan starts at index 0.
	/// </summary>
	private int               _currentChoice = -1;
	private int               _currentDialogue;
	/// <summary>
	/// Axis values from the previous frame, compared against the current ones so a held input
	/// counts only once.
	/// </summary>
	private float             _lastConfirm;
	private float			  _lastCancel;
	private float             _lastVertical;
	private eChoiceState      _choiceState;
	/// <summary>
	/// True only after the choice's own dialogue has finished, which stops confirm or decline from
	/// interrupting it.
	/// </summary>
	private bool              WaitingForChoice
	{
		get { return _choiceState == eChoiceState.PlayingPrompt || _choiceState == eChoiceState.Waiting; }
	}

	protected override void  EventStart()
	{
		base.EventStart();

		_currentChoice = -1;
		_currentDialogue = 0;

		// Only checks that some valid choice exists; _currentChoice stays -1, so the player must
		// scroll before anything plays.
		int choice = FindChoice(true);
		if (choice == -1)
		{
			if (_noChoicesObject)
			{
				_noChoicesObject.SetActive(true);
			}
			eventManager.EventComplete();
		}
		else
		{
			if (_introDialogue.soundEvent != null)
				_introDialogue.PlayLine(GetInstanceID());
			_choiceState = eChoiceState.IntroChoice;
		}
	}
	protected override void  EventUpdate()
	{
		// Check for moving choice
		bool confirmPressed = false;
		bool cancelPressed = false;

		float confirm = InputManager.GetAxis("MenuConfirm", InputPriority.Game);
		float cancel = InputManager.GetAxis("MenuCancel", InputPriority.Game);
		// The threshold must be crossed, not held. For example, 0.95 after 0.5 counts, but 0.95
		// after 0.95 does not. A button press also counts.
		if ((confirm >= 0.9f && _lastConfirm < 0.9f) || InputManager.GetButton("MenuConfirm", InputPriority.Game, false) == true)
		{
			confirmPressed = true;
		}
		if ((cancel >= 0.9f && _lastCancel < 0.9f) || InputManager.GetButton("MenuCancel", InputPriority.Game, false) == true)
		{
			cancelPressed = true;
		}
		_lastConfirm = confirm;
		_lastCancel = cancel;

		// Update choice
		if (_currentChoice >= 0)
		{
			Choice currentChoice = _choices[_currentChoice];

			// Check fo new choice
			if (_choiceState == eChoiceState.NewChoice)
			{
				if (currentChoice.dialogues.Length > 0)
				{
					// Once the primary lines have been heard, the single secondary line replaces
					// the whole sequence.
					if (ShouldPlaySecondaryDialog(currentChoice) == true)
						currentChoice.secondaryDialogue.PlayDialogue(GetInstanceID());
					else
						currentChoice.dialogues[0].PlayDialogue(GetInstanceID());
					_choiceState = eChoiceState.PlayingChoice;
				}
				else if (_prompt.soundEvent)
				{
					_prompt.PlayDialogue(GetInstanceID());
					_choiceState = eChoiceState.PlayingPrompt;
				}
				else
					_choiceState = eChoiceState.Waiting;
			}
			// Check if choice reaction is finished
			else if (_choiceState == eChoiceState.PlayingChoice)
			{
				// Uses the same test as at start, so the same sound is polled as the one that was
				// played.
				bool usingSecondary = ShouldPlaySecondaryDialog(currentChoice);
				if (usingSecondary == true && SoundManager.IsSoundPlaying(currentChoice.secondaryDialogue.soundEvent, GetInstanceID()) == false ||
					usingSecondary == false && SoundManager.IsSoundPlaying(currentChoice.dialogues[_currentDialogue].soundEvent, GetInstanceID()) == false)
				{
					// The secondary line is a single line, so it always ends the sequence;
					// otherwise the index advances until the last dialogue.
					if (usingSecondary == true || _currentDialogue == currentChoice.dialogues.Length - 1)
					{
						// Setting this flag makes the secondary dialogue play the next time this
						// choice is reached.
						if (_choices[_currentChoice].primaryPlayed != null)
							_choices[_currentChoice].primaryPlayed.Value = true;
						if (_prompt.soundEvent)
						{
							_prompt.PlayDialogue(GetInstanceID());
							_choiceState = eChoiceState.PlayingPrompt;
						}
						else
							_choiceState = eChoiceState.Waiting;
					}
					else
					{
						_currentDialogue++;
						currentChoice.dialogues[_currentDialogue].PlayDialogue(GetInstanceID());
					}
				}

				// Check if prompt is played
			}
			else if (_choiceState == eChoiceState.PlayingPrompt)
			{
				if (SoundManager.IsSoundPlaying(_prompt.soundEvent, GetInstanceID()) == false)
					_choiceState = eChoiceState.Waiting;
			}
		}

		// Check for user input to decide next choice
		float vertical = -InputManager.GetAxis("MenuVertical", InputPriority.Game);
		if (Mathf.Abs(vertical) >= InputManager.DeadZone && Mathf.Abs(_lastVertical) < InputManager.DeadZone)
		{
			// -1 means no valid choice in that direction, and there is no wrap-around. The current
			// choice is kept and the end-of-list sound plays.
			int newChoice = FindChoice(vertical > 0);
			if (newChoice != -1)
			{
				if (_choiceState == eChoiceState.IntroChoice && _introDialogue.soundEvent && SoundManager.IsSoundPlaying(_introDialogue.soundEvent, GetInstanceID()))
					_introDialogue.StopLine(GetInstanceID());
				// Stops the old choice's audio and sets NewChoice, so the next frame starts the
				// new choice's dialogue.
				CancelChoiceAudio();
				_currentChoice = newChoice;
			}
			else
				SoundManager.PlaySound(_endOfListSoundEvent, GetInstanceID(), PlayerManager.Player.SoundSource(Player.eSoundSources.FrontCenter), 0, true);
		}
		_lastVertical = vertical;

		// Check for confirming choice
		if (WaitingForChoice == true && confirmPressed == true)
		{
			CancelChoiceAudio();
			SoundManager.PlaySound(_selectSoundEvent, GetInstanceID(), transform, 0, true);
			_choices[_currentChoice].enableObject.SetActive(true);
			eventManager.EventComplete();
		}

		// Check for cancel input
		if (cancelPressed == true)
		{
			if (WaitingForChoice == true)
			{
				CancelChoiceAudio();
				_choices[_currentChoice].declineDialogue.PlayDialogue(GetInstanceID());
				// Returns to IntroChoice with the same choice kept; nothing more plays until the
				// player scrolls again.
				_choiceState = eChoiceState.IntroChoice;
			}
			else if (_cancelObject)
			{
				CancelChoiceAudio();
				SoundManager.PlaySound(_selectSoundEvent, GetInstanceID(), transform, 0, true);
				_cancelObject.SetActive(true);
				eventManager.EventComplete();
			}
		}
	}
	/// <summary>
	/// Stops the line at _currentDialogue before that index is reset to 0; reversing the order
	/// would stop the wrong line.
	/// </summary>
	private void CancelChoiceAudio()
	{
		if (_currentChoice >= 0)
		{
			if (_choices[_currentChoice].dialogues.Length > 0)
				SoundManager.StopSound(_choices[_currentChoice].dialogues[_currentDialogue].soundEvent, GetInstanceID(), _cancelFadeTime);
			SoundManager.StopSound(_choices[_currentChoice].secondaryDialogue.soundEvent, GetInstanceID(), _cancelFadeTime);
			SoundManager.StopSound(_choices[_currentChoice].declineDialogue.soundEvent, GetInstanceID(), _cancelFadeTime);
		}
		SoundManager.StopSound(_prompt.soundEvent, GetInstanceID(), _cancelFadeTime);
		_choiceState = eChoiceState.NewChoice;
		_currentDialogue = 0;
	}
	/// <summary>
	/// Scans outward from the neighbour of the current choice and returns the first valid index,
	/// skipping invalid ones.
	/// </summary>
	private int FindChoice(bool advance)
	{
		if (advance == true)
		{
			for (int i = _currentChoice + 1; i < _choices.Length; i++)
			{
				if (IsValidChoice(i))
					return i;
			}
		}
		else
		{
			for (int i = _currentChoice - 1; i >= 0; i--)
			{
				if (IsValidChoice(i))
					return i;
			}
		}
		
		return -1;
	}
	/// <summary>
	/// A choice is valid when it has no story flag, or when the flag's value equals
	/// flagPlayCondition.
	/// </summary>
	private bool IsValidChoice(int choice)
	{
		bool valid = false;

		if (_choices[choice].storyFlag == null)
			valid = true;
		else if (_choices[choice].storyFlag.Value == _choices[choice].flagPlayCondition)
			valid = true;

		return valid;
	}
	/// <summary>
	/// All three must hold: a secondary sound exists, a primaryPlayed flag is assigned, and that
	/// flag is true.
	/// </summary>
	private bool ShouldPlaySecondaryDialog(Choice choice)
	{
		// If the primary has been played and a secondary exists, play that
		if (choice.secondaryDialogue.soundEvent && choice.primaryPlayed && choice.primaryPlayed.Value == true)
			return true;
		return false;
	}
}
