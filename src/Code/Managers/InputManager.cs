/*
 * Turns named input actions into per-frame values that the rest of the game reads, and drives
 * controller rumble from queued feedback. Awake maps generic buttons and axes to Unity Input
 * names, then registers the serialized action sets, filling each key's physical name from those
 * maps. Every Update, ProcessUpdateInternal polls Unity Input, stores the result on each
 * registered action, and then updates vibration. The GetButton, GetAxis and GetTwoAxis readers
 * return stored values only when their InputPriority is the lowest-numbered one with a positive
 * counter. Rumble keeps one looping slot and one one-shot slot, and level loading clears both.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class InputManager : Manager<InputManager>
{
	[SerializeField]
	EventSystem _eventSystem;
	[SerializeField]
	float _deadZone = 0.25f;
	[SerializeField]
	InputActions[] _inputActions;

	Dictionary<string, ButtonAction> _buttonActions = new Dictionary<string, ButtonAction>();
	Dictionary<string, AxisAction> _axisActions = new Dictionary<string, AxisAction>();
	Dictionary<string, TwoAxisAction> _twoAxisActions = new Dictionary<string, TwoAxisAction>();

	Dictionary<InputGenericButton, string> _genericButtonToUnityInput = new Dictionary<InputGenericButton, string>();
	Dictionary<InputGenericAxis, string> _genericAxisToUnityInput = new Dictionary<InputGenericAxis, string>();

	ForceFeedback _oneShotFeedback;
	ForceFeedback _loopingFeedback;

	bool _useRumble = true;
	/// <summary>
	/// One counter per InputPriority, indexed by its numeric value, so the enum's values must run
	/// from zero without gaps.
	/// </summary>
	int[] _inputPriorities;

	public static EventSystem EventSystem
	{
		get { return Instance._eventSystem; }
	}

	public static float DeadZone
	{
		get { return Instance._deadZone; }
	}

	public static string GenericAxisToUnityInput( InputGenericAxis axis )
	{
		// Throws KeyNotFoundException for an axis that Awake did not map.
		return Instance._genericAxisToUnityInput[axis];
	}

	public static bool UseRumble
	{
		set
		{
			Instance._useRumble = value;
		}
		get
		{
			return Instance._useRumble;
		}
	}

	public void Awake()
	{
		_inputPriorities = new int[System.Enum.GetNames( typeof( InputPriority ) ).Length];
		// Starts the Game priority's counter at 1, so Game-priority reads work before any caller
		// sets a priority.
		SetInputPriority( InputPriority.Game );

		//map the generic input buttons to their string value in Unity's Input manager
		_genericButtonToUnityInput.Add( InputGenericButton.ActionDown, "ActionDown" );
		_genericButtonToUnityInput.Add( InputGenericButton.ActionLeft, "ActionLeft" );
		_genericButtonToUnityInput.Add( InputGenericButton.ActionRight, "ActionRight" );
		_genericButtonToUnityInput.Add( InputGenericButton.ActionUp, "ActionUp" );
		_genericButtonToUnityInput.Add( InputGenericButton.Back, "MenuBack" );
		_genericButtonToUnityInput.Add( InputGenericButton.Start, "MenuPause" );
		_genericButtonToUnityInput.Add( InputGenericButton.LeftBumper, "BumperLeft" );
		_genericButtonToUnityInput.Add( InputGenericButton.RightBumper, "BumperRight" );
		_genericButtonToUnityInput.Add( InputGenericButton.LeftStickButton, "LeftStickButton" );
		_genericButtonToUnityInput.Add( InputGenericButton.RightStickButton, "RightStickButton" );
		_genericButtonToUnityInput.Add( InputGenericButton.None, string.Empty );

		//map the generic input axis to their string value in Unity's Input manager
		_genericAxisToUnityInput.Add( InputGenericAxis.LeftStickX, "LeftStickH" );
		_genericAxisToUnityInput.Add( InputGenericAxis.LeftStickY, "LeftStickV" );
		_genericAxisToUnityInput.Add( InputGenericAxis.RightStickX, "RightStickH" );
		_genericAxisToUnityInput.Add( InputGenericAxis.RightStickY, "RightStickV" );
		_genericAxisToUnityInput.Add( InputGenericAxis.LeftTrigger, "TriggerLeft" );
		_genericAxisToUnityInput.Add( InputGenericAxis.RightTrigger, "TriggerRight" );
		_genericAxisToUnityInput.Add( InputGenericAxis.DPadX, "DPadH" );
		_genericAxisToUnityInput.Add( InputGenericAxis.DPadY, "DPadV" );
		_genericAxisToUnityInput.Add( InputGenericAxis.MouseX, "MouseX" );
		_genericAxisToUnityInput.Add( InputGenericAxis.MouseY, "MouseY" );

		//register all the selected input action assets
		for( int i = 0; i < _inputActions.Length; ++i )
		{
			RegisterActions( ref _inputActions[i] );
		}
		
		SceneController.OnLevelLoading += OnLevelLoading;
	}

	public void OnApplicationFocus( bool focus )
	{
		StopRumble();
	}

	void OnDestroy()
	{
		StopRumble();
	}

	/// <summary>
	/// Counters nest: two Set calls need two Unset calls before the priority turns off again.
	/// </summary>
	public static void SetInputPriority( InputPriority priority )
	{
		Instance._inputPriorities[(int)priority]++; 
	}

	public static void UnsetInputPriority( InputPriority priority )
	{
		// Nothing stops a counter from going below zero, and PriorityActive treats any value of
		// zero or less as off.
		Instance._inputPriorities[(int)priority]--; 
	}

	public static void OutputMappings()
	{
		Debug.Log("InputManager::OutputMappings");
		Debug.Log("  Generic Button to Unity Input");
		foreach( KeyValuePair<InputGenericButton, string> mapping in Instance._genericButtonToUnityInput )
		{
			Debug.Log("    Button: " + mapping.Key + " Input: " + mapping.Value);
		}
		Debug.Log("  Generic Axis to Unity Input");
		foreach( KeyValuePair<InputGenericAxis, string> mapping in Instance._genericAxisToUnityInput )
		{
			Debug.Log("    Axis: " + mapping.Key + " Input: " + mapping.Value);
		}

	}

	public static void RegisterActions( ref InputActions actions )
	{
		for( int i = 0; i < actions.ButtonActions.Length; ++i )
		{
			for( int j = 0; j < actions.ButtonActions[i].buttonKeys.Length; ++j )
			{
				actions.ButtonActions[i].buttonKeys[j].physicalButton = Instance._genericButtonToUnityInput[actions.ButtonActions[i].buttonKeys[j].button];
			}
			// Dictionary.Add throws if another registered set already used this action name.
			Instance._buttonActions.Add( actions.ButtonActions[i].action, actions.ButtonActions[i] );
		}

		for( int i = 0; i < actions.AxisActions.Length; ++i )
		{
			for( int j = 0; j < actions.AxisActions[i].axisKeys.Length; ++j )
			{
				actions.AxisActions[i].axisKeys[j].physicalAxis = Instance._genericAxisToUnityInput[actions.AxisActions[i].axisKeys[j].axis];
			}
			Instance._axisActions.Add( actions.AxisActions[i].action, actions.AxisActions[i] );
		}

		for( int i = 0; i < actions.TwoAxisActions.Length; ++i )
		{
			for( int j = 0; j < actions.TwoAxisActions[i].twoAxisKeys.Length; ++j )
			{
				actions.TwoAxisActions[i].twoAxisKeys[j].physicalAxisX = Instance._genericAxisToUnityInput[actions.TwoAxisActions[i].twoAxisKeys[j].axisX];
				actions.TwoAxisActions[i].twoAxisKeys[j].physicalAxisY = Instance._genericAxisToUnityInput[actions.TwoAxisActions[i].twoAxisKeys[j].axisY];
			}
			Instance._twoAxisActions.Add( actions.TwoAxisActions[i].action, actions.TwoAxisActions[i] );
		}
	}

	/// <summary>
	/// A priority is active only if its own counter is above zero and no smaller-numbered priority
	/// has a positive counter. For example, counters [1, 0, 1] make index 2 inactive, because index
	/// 0 blocks it.
	/// </summary>
	public static bool PriorityActive( InputPriority priority )
	{
		bool retVal = true;
		int priorityIndex = (int)priority;
		if( Instance._inputPriorities[priorityIndex] <= 0 )
		{
			retVal = false;
		}
		if( retVal && priorityIndex != 0 )
		{
			for( int i = priorityIndex - 1; i >= 0; --i )
			{
				if( Instance._inputPriorities[i] > 0 )
				{
					retVal = false;
					break;
				}
			}
		}
		return retVal;
	}

	public static bool GetButton( string ActionName, InputPriority priority = InputPriority.Game, bool Consume = false )
	{
		bool active = false;
		if( PriorityActive( priority ) )
		{
			ButtonAction action;
			if( Instance._buttonActions.TryGetValue(ActionName, out action) )
			{
				active = action.active;
				// Clearing active means later callers in the same frame read false, until the next
				// update recomputes it.
				if(Consume && active)
				{
					action.active = false;
					// A consumed press stays taken until the button is let go
					action.lastActive = action.activateType == InputActivateType.Pressed;
				}
			}
			else
			{
				Debug.LogError("InputManger::Button - Action " + ActionName + " not registered");
			}
		}
		return active;
	}

	public static float GetAxis( string ActionName, InputPriority priority = InputPriority.Game )
	{
		float retVal = 0.0f;
		if( PriorityActive( priority ) )
		{
			AxisAction action;
			if( Instance._axisActions.TryGetValue(ActionName, out action) )
			{
				retVal = action.active;
			}
			else
			{
				Debug.LogError("InputManger::Axis - Action " + ActionName + " not registered");
			}
		}
		return retVal;
	}

	public static Vector2 GetTwoAxis( string ActionName, InputPriority priority = InputPriority.Game )
	{
		Vector2 retVal = Vector2.zero;
		if( PriorityActive( priority ) )
		{
			TwoAxisAction action;
			if( Instance._twoAxisActions.TryGetValue(ActionName, out action) )
			{
				retVal = action.active;
			}
			else
			{
				Debug.LogError("InputManger::TwoAxis - Action " + ActionName + " not registered");
			}
		}
		return retVal;
	}

	public static void SetRumble(ForceFeedback feedback)
	{
		// Each slot holds one feedback, so a new feedback replaces any earlier one of the same
		// kind.
		if( feedback.Loop )
		{
			Instance._loopingFeedback = feedback;
		}
		else
		{
			Instance._oneShotFeedback = feedback;
		}
		// Resetting both timers restarts the feedback from its strength phase, even if it was
		// already playing.
		feedback.StrengthTimer = feedback.Time;
		feedback.WaitTimer = feedback.WaitTime;
	}

	public static void StopRumble( ForceFeedback feedback = null )
	{
		// Clears only the slot holding this feedback. Without an argument, neither slot is
		// cleared, so the next UpdateRumble applies their strength again.
		if(feedback != null)
		{
			if(Instance._loopingFeedback == feedback)
			{
				Instance._loopingFeedback = null;
			}
			else if( Instance._oneShotFeedback == feedback )
			{
				Instance._oneShotFeedback = null;
			}
		}
		PlatformManager.SetVibration( 0.0f );
	}

	public void Update()
	{
		ProcessUpdate();
	}

	//Force the process (useful to flush all inputs when leaving a scene, so they don't leak into the next)
	public static void ProcessUpdate()
	{
		Instance.ProcessUpdateInternal();
	}

	void ProcessUpdateInternal()
	{
		//update all the actions
		{
			var iter = _buttonActions.GetEnumerator();
			while(iter.MoveNext())
			{
				ButtonAction buttonAction = iter.Current.Value;
				bool rawActive = false;

				// Any: gamepad buttons are checked first, and keyboard keys are read only if none
				// of them is held. A key with an empty physical name, as mapped for None, counts
				// as not held.
				if( buttonAction.combineType == InputCombineType.Any )
				{
					rawActive = false;
					for( int i = 0; i < buttonAction.buttonKeys.Length; ++i )
					{
						rawActive = rawActive || ( buttonAction.buttonKeys[i].physicalButton != string.Empty ? Input.GetButton( buttonAction.buttonKeys[i].physicalButton ) : false );
					}
					if( rawActive == false )
					{
						for( int i = 0; i < buttonAction.buttonKeys.Length; ++i )
						{
							rawActive = rawActive || Input.GetKey( buttonAction.buttonKeys[i].key );
						}
					}
				}
				else if ( buttonAction.combineType == InputCombineType.All )
				{
					// All: every gamepad button must be held; otherwise every keyboard key must be
					// held. With an empty buttonKeys array both loops leave rawActive true.
					rawActive = true;
					for( int i = 0; i < buttonAction.buttonKeys.Length; ++i )
					{
						rawActive = rawActive && ( buttonAction.buttonKeys[i].physicalButton != string.Empty ? Input.GetButton( buttonAction.buttonKeys[i].physicalButton ) : false );
					}
					if( rawActive == false )
					{
						rawActive = true;
						for( int i = 0; i < buttonAction.buttonKeys.Length; ++i )
						{
							rawActive = rawActive && Input.GetKey( buttonAction.buttonKeys[i].key );
						}
					}
				}

				// Held mirrors the raw state each frame. Pressed is true only on the frame the raw
				// state goes from up to down, and Released only on the frame it goes from down to
				// up.
				if( buttonAction.activateType == InputActivateType.Held )
				{
					buttonAction.active = rawActive;
					buttonAction.lastActive = rawActive;
				}
				else if( buttonAction.activateType == InputActivateType.Pressed )
				{
					if( buttonAction.lastActive == false && rawActive )
					{
						buttonAction.active = true;
						buttonAction.lastActive = true;
					}
					else
					{
						buttonAction.active = false;
						if( rawActive == false )
						{
							buttonAction.lastActive = false;
						}
					}
				}
				else if( buttonAction.activateType == InputActivateType.Released )
				{
					if( buttonAction.lastActive && rawActive == false )
					{
						buttonAction.active = true;
						buttonAction.lastActive = false;
					}
					else
					{
						buttonAction.active = false;
						buttonAction.lastActive = rawActive;
					}
				}
			}
		}

		{
			var iter = _axisActions.GetEnumerator();
			while(iter.MoveNext())
			{
				AxisAction axisAction = iter.Current.Value;
				// Negative infinity marks "nothing read yet", so it can be told apart from a real
				// 0.
				float rawAxis = float.NegativeInfinity;

				//check axis first, only one should be used
				for( int i = 0; i < axisAction.axisKeys.Length; ++i )
				{
					float tempAxis = Input.GetAxis( axisAction.axisKeys[i].physicalAxis );
					if( Mathf.Abs( tempAxis ) > _deadZone )
					{
						// Takes the largest value, not the one with the largest magnitude: sticks
						// at -0.8 and 0.3 give 0.3.
						rawAxis = Mathf.Max( rawAxis, tempAxis );
					}
				}

				//then check buttons
				if( rawAxis == float.NegativeInfinity )
				{
					// Each key pair sets -1 or 1 only when exactly one of its keys is down, and a
					// later pair overwrites an earlier one.
					for( int i = 0; i < axisAction.axisKeys.Length; ++i )
					{
						CheckKeysForAxis( axisAction.axisKeys[i].positiveKey, axisAction.axisKeys[i].negativeKey, ref rawAxis );
					}
				}

				// Nothing past the dead zone and no single key down means the axis reads 0.
				if( rawAxis == float.NegativeInfinity )
				{
					rawAxis = 0.0f;
				}

				axisAction.active = rawAxis;
			}
		}

		{
			var iter = _twoAxisActions.GetEnumerator();
			while(iter.MoveNext())
			{
				TwoAxisAction twoAxisAction = iter.Current.Value;
				Vector2 rawAxis = Vector2.zero;

				//check axis first, only one should be used
				for( int i = 0; i < twoAxisAction.twoAxisKeys.Length; ++i )
				{
					Vector2 tempAxis = new Vector2();
					tempAxis.x = Input.GetAxis( twoAxisAction.twoAxisKeys[i].physicalAxisX );
					tempAxis.y = Input.GetAxis( twoAxisAction.twoAxisKeys[i].physicalAxisY );
					// The dead zone applies to the length of the vector: (0.2, 0.2) has length of
					// about 0.28 and passes a 0.25 dead zone, although neither part does alone.
					if( tempAxis.magnitude > _deadZone )
					{
						// Only the first key whose stick clears the dead zone is used, unlike the
						// single-axis pass, which takes the maximum.
						rawAxis = tempAxis;
						break;
					}
				}

				//then check buttons
				if( rawAxis == Vector2.zero )
				{
					// X and Y are resolved separately, so a horizontal key and a vertical key
					// together give a diagonal such as (1, 1), not a normalized one.
					for( int i = 0; i < twoAxisAction.twoAxisKeys.Length; ++i )
					{
						CheckKeysForAxis( twoAxisAction.twoAxisKeys[i].positiveKeyX, twoAxisAction.twoAxisKeys[i].negativeKeyX, ref rawAxis.x );
						CheckKeysForAxis( twoAxisAction.twoAxisKeys[i].positiveKeyY, twoAxisAction.twoAxisKeys[i].negativeKeyY, ref rawAxis.y );
					}
				}

				twoAxisAction.active = rawAxis;
			}
		}
		// Rumble is updated after the inputs, using this frame's delta time.
		UpdateRumble( Time.deltaTime );
	}

	void CheckKeysForAxis(KeyCode positiveKeyCode, KeyCode negativeKeyCode, ref float axis)
	{
		bool positiveKey = Input.GetKey( positiveKeyCode );
		bool negativeKey = Input.GetKey( negativeKeyCode );
		// Holding both keys or neither leaves the axis unchanged, so opposing keys cancel without
		// zeroing a value an earlier call set.
		if( ( (positiveKey ? 1 : 0) + (negativeKey ? 1 : 0) ) == 1 )
		{
			axis = (positiveKey ? 1 : -1);
		}
	}

	void UpdateRumble(float timeElapsed)
	{
		float strengthToApply = 0.0f;
		// A looping feedback alternates between vibrating at Strength for Time seconds and resting
		// for WaitTime seconds. On the frame both timers have run out, it reloads them without
		// applying any strength.
		if( _loopingFeedback )
		{
			if( _loopingFeedback.StrengthTimer > 0.0f )
			{
				strengthToApply = _loopingFeedback.Strength;
				_loopingFeedback.StrengthTimer -= timeElapsed;
			}
			else if( _loopingFeedback.WaitTimer > 0.0f )
			{
				_loopingFeedback.WaitTimer -= timeElapsed;
			}
			else
			{
				_loopingFeedback.StrengthTimer = _loopingFeedback.Time;
				_loopingFeedback.WaitTimer = _loopingFeedback.WaitTime;
			}
		}

		// The one-shot is checked second, so while it runs its strength replaces the looping one.
		if( _oneShotFeedback )
		{
			if( _oneShotFeedback.StrengthTimer > 0.0f )
			{
				strengthToApply = _oneShotFeedback.Strength;
				_oneShotFeedback.StrengthTimer -= timeElapsed;
			}
			else
			{
				// The slot is cleared on the first update after its timer runs out, and that
				// update applies no one-shot strength.
				_oneShotFeedback = null;
			}
		}

		// Timers keep running while rumble is off, so turning it back on resumes partway through
		// the current phase.
		if(!_useRumble)
		{
			strengthToApply = 0.0f;
		}

		PlatformManager.SetVibration( strengthToApply );
	}

	void OnPause(bool pause)
	{
		// Unpausing does nothing here: the next Update restores vibration from the feedback that
		// is still stored.
		if(pause)
		{
			StopRumble();
		}
	}

	void OnLevelLoading()
	{
		// Both slots are emptied before stopping, because StopRumble without an argument leaves
		// them set and the next update would restart the vibration.
		_oneShotFeedback = null;
		_loopingFeedback = null;
		StopRumble();
	}
}
