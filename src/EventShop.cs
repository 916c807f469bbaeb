/*
 * Runs an audio-only shop as a per-frame state machine: vertical input cycles through items the
 * player does not own, each item plays its sound then its dialogue, confirm asks for and then
 * completes a purchase, and cancel backs out or leaves the shop. EventUpdate reads edge-triggered
 * input, advances _shopState, and plays or stops DialogueLines keyed by GetInstanceID so they can
 * be polled and stopped later. _currentItem and _currentDialogue index the item array and its
 * primary dialogue list. A purchase deducts coin and saves the game; leaving reports completion to
 * eventManager.
 */
using System;
using UnityEngine;

public class EventShop : BaseEventLogic
{	
	[Header("Items")]
	[SerializeField]
	private Item[] _items;

	[Header("Prompt")]
	[SerializeField]
	private DialogueLine _considerPrompt;	

	[SerializeField]
	private DialogueLine _purchasePrompt;

	[SerializeField]
	private DialogueLine _noMoneyPrompt;	

	[SerializeField]
	private DialogueLine _cyclePrompt;	

	[Header("Sound Effects")]
	[SerializeField]
	private SoundEvent _endOfListSound;

	[SerializeField]
	private SoundEvent _selectSound;

	[SerializeField]
	private DialogueLine _purchasedSound;

	/// <summary>
	/// Index into _items, set to -1 by the entry prompt until the player picks an item.
	/// </summary>
	private int _currentItem;
	/// <summary>
	/// Index into the current item's primaryDialogues, reset to 0 whenever the item changes.
	/// </summary>
	private int _currentDialogue;

	/// <summary>
	/// Previous-frame axis values, kept so each press is acted on only on the frame it crosses its
	/// threshold.
	/// </summary>
	private float _lastVertical;

	private float _lastConfirm;
	private float _lastCancel;

	[Serializable]
	private struct Item
	{
		public ItemStats item;
		
		public DialogueLine[] primaryDialogues;
		public DialogueLine secondaryDialogue;
		/// <summary>
		/// Not serialized and reset each visit; once true, GetCurrentDialogue returns
		/// secondaryDialogue instead of stepping through the primary list.
		/// </summary>
		[NonSerialized]
		public bool playedDialog;

		public DialogueLine considerPurchase;
		public DialogueLine purchased;		
		
		public DialogueLine itemSound;		
	}

	private eShopState _shopState;

	private enum eShopState
	{
		ShopEntryPrompt,
		WaitingForEntry,
		PlayingItemSound,
		PlayingItemDialogue,
		Considering,
		PlayingConfirmDialogue,
		Confirming,
		PlayingSoldPurchasedSound,
		PlayingSoldDialogue,
	}

	protected override void EventStart()
	{
		base.EventStart();

		// Clears playedDialog so the full primary dialogue plays once per shop visit.
		for ( int i = 0; i < _items.Length; i++ )
		{
			_items[ i ].playedDialog = false;
		}

		_shopState = eShopState.ShopEntryPrompt;
	}

	protected override void EventUpdate()
	{
		// Confirm and cancel buttons
		bool confirmPressed = false;
		bool cancelPressed = false;

		float inputConfirm = InputManager.GetAxis( "MenuConfirm", InputPriority.Game );
		float inputCancel = InputManager.GetAxis( "MenuCancel", InputPriority.Game );

		// Confirm counts on the frame the axis first reaches 0.9, or whenever GetButton reports
		// the button.
		if ( ( inputConfirm >= 0.9f && _lastConfirm < 0.9f ) || InputManager.GetButton( "MenuConfirm", InputPriority.Game ) )
		{
			confirmPressed = true;
		}

		if ( ( inputCancel >= 0.9f && _lastCancel < 0.9f ) || InputManager.GetButton( "MenuCancel", InputPriority.Game ) )
		{
			cancelPressed = true;
		}

		_lastConfirm = inputConfirm;
		_lastCancel = inputCancel;


		// Input vertical
		float inputVertical = 0.0f;
		// Axis is negated, and a value only counts on the frame it leaves the dead zone, so
		// holding the stick moves one item.
		float inputVerticalRaw = -InputManager.GetAxis( "MenuVertical", InputPriority.Game );

		if ( Mathf.Abs( inputVerticalRaw ) >= InputManager.DeadZone && Mathf.Abs( _lastVertical ) < InputManager.DeadZone )
		{
			inputVertical = inputVerticalRaw;
		}

		_lastVertical = inputVerticalRaw;

		// State machine
		bool enableItemDisplay = false;
		bool considerEngaged = false;

		// Lasts a single frame: resets the selection, plays the cycle prompt and waits for
		// vertical input.
		if ( _shopState == eShopState.ShopEntryPrompt )
		{
			considerEngaged = true;

			_currentItem = -1;
			_currentDialogue = 0;
			_cyclePrompt.PlayLine( GetInstanceID() );
			_shopState = eShopState.WaitingForEntry;
		}
		else if ( _shopState == eShopState.WaitingForEntry )
		{
			considerEngaged = true;
			enableItemDisplay = true;
		}
		else if ( _shopState == eShopState.PlayingItemSound )
		{
			enableItemDisplay = true;
			considerEngaged = true;

			if ( !SoundManager.IsSoundPlaying( _items[ _currentItem ].itemSound.soundEvent, GetInstanceID() ) )
			{
				_shopState = eShopState.PlayingItemDialogue;
				GetCurrentDialogue().PlayLine( GetInstanceID() );
			}
		}
		else if ( _shopState == eShopState.PlayingItemDialogue )
		{
			enableItemDisplay = true;
			considerEngaged = true;

			if ( DialogueComplete() )
			{
				// Written through the array because Item is a struct; setting it on a local copy
				// would be lost.
				_items[ _currentItem ].playedDialog = true;
				_shopState = eShopState.Considering;
				_considerPrompt.PlayLine( GetInstanceID() );
			}
		}
		else if ( _shopState == eShopState.Considering )
		{
			enableItemDisplay = true;
			considerEngaged = true;

			if ( confirmPressed )
			{
				SoundManager.StopSound( _considerPrompt.soundEvent, GetInstanceID() );
				SoundManager.PlaySound( _selectSound, GetInstanceID(), transform, 0.0f );
				_items[ _currentItem ].considerPurchase.PlayLine( GetInstanceID() );
				_shopState = eShopState.PlayingConfirmDialogue;
			}
		}
		else if ( _shopState == eShopState.PlayingConfirmDialogue )
		{
			// This state and Confirming leave considerEngaged false, so cycling and leaving the
			// shop are ignored while a purchase is in progress.
			if ( !SoundManager.IsSoundPlaying( _items[ _currentItem ].considerPurchase.soundEvent, GetInstanceID() ) )
			{
				_purchasePrompt.PlayLine( GetInstanceID() );
				_shopState = eShopState.Confirming;
			}
		}
		else if ( _shopState == eShopState.Confirming )
		{
			if ( confirmPressed )
			{
				Item item = _items[ _currentItem ];

				SoundManager.StopSound( _purchasePrompt.soundEvent, GetInstanceID() );

				// Purchase succeeds when coin equals or exceeds the cost; e.g. 10 coin buys a
				// 10-cost item and leaves 0.
				if ( PlayerManager.Player.Coin >= item.item.Cost )
				{
					PlayerManager.Player.GiveItem( item.item );
					PlayerManager.Player.Coin -= item.item.Cost;

					SoundManager.PlaySound( _selectSound, GetInstanceID(), transform, 0.0f );
					_shopState = eShopState.PlayingSoldPurchasedSound;
					_purchasedSound.PlayLine( GetInstanceID() );

					// This will purchase then save the game, so that it saves downloadable content
					PlatformManager.SaveGame( SceneController.CurrentLevel );
				}
				else
				{
					// Not enough coin returns to Considering, where confirm can start the purchase
					// again.
					_noMoneyPrompt.PlayLine( GetInstanceID() );
					_shopState = eShopState.Considering;
				}
			}
			else if ( cancelPressed )
			{
				SoundManager.StopSound( _purchasePrompt.soundEvent, GetInstanceID() );
				SoundManager.PlaySound( _selectSound, GetInstanceID(), transform, 0.0f );
				_cyclePrompt.PlayLine( GetInstanceID() );
				_shopState = eShopState.Considering;
			}
		}
		else if ( _shopState == eShopState.PlayingSoldPurchasedSound )
		{
			if ( !SoundManager.IsSoundPlaying( _purchasedSound.soundEvent, GetInstanceID() ) )
			{
				_shopState = eShopState.PlayingSoldDialogue;
				_items[ _currentItem ].purchased.PlayLine( GetInstanceID() );
			}
		}
		else if ( _shopState == eShopState.PlayingSoldDialogue )
		{
			if ( !SoundManager.IsSoundPlaying( _items[ _currentItem ].purchased.soundEvent, GetInstanceID() ) )
			{
				// Going back to the entry prompt resets _currentItem to -1, so the next cycle
				// searches from the start of the list.
				_shopState = eShopState.ShopEntryPrompt;
			}
		}
		
		// Cycle items
		if ( considerEngaged && Mathf.Abs( inputVertical ) > 0.0f )
		{
			int newItem = -1;

			// Find the next unlocked item
			if ( inputVertical > 0.0f )
			{
				// Skips owned items; e.g. from item 0 with item 1 owned and item 2 not, newItem
				// becomes 2.
				for ( int i = _currentItem + 1; i < _items.Length; i++ )
				{
					if ( !PlayerManager.Player.HasItem( _items[ i ].item ) )
					{
						newItem = i;
						break;
					}
				}
			}
			else
			{
				for ( int i = _currentItem - 1; i >= 0; i-- )
				{
					if ( !PlayerManager.Player.HasItem( _items[ i ].item ) )
					{
						newItem = i;
						break;
					}
				}
			}

			// newItem stays -1 when no unowned item lies in that direction, which plays the
			// end-of-list sound and keeps the selection.
			if ( newItem >= _items.Length || newItem < 0 )
			{
				SoundManager.PlaySound( _endOfListSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ), 0.0f );
			}
			else
			{
				// Must run before _currentItem and _shopState change, since it picks what to stop
				// from their current values.
				CancelPlayingAudio();
				_currentItem = newItem;
				_currentDialogue = 0;
				_shopState = eShopState.PlayingItemSound;
				_items[ _currentItem ].itemSound.PlayLine( GetInstanceID() );
			}
		}

		// Exit shop
		if ( considerEngaged && cancelPressed )
		{
			CancelPlayingAudio();
			SoundManager.PlaySound( _selectSound, GetInstanceID(), transform, 0.0f );
			eventManager.EventComplete();
		}
	}

	// True when playing through once, or playing through 2x and reaching the last line
	private bool DialogueComplete()
	{
		bool complete = false;

		if ( !SoundManager.IsSoundPlaying( GetCurrentDialogue().soundEvent, GetInstanceID() ) )
		{
			Item item = _items[ _currentItem ];

			if ( item.playedDialog )
			{
				complete = true;
			}
			else if ( _currentDialogue == item.primaryDialogues.Length - 1 )
			{
				complete = true; 
			}
			else
			{
				_currentDialogue++;
				item.primaryDialogues[ _currentDialogue ].PlayLine( GetInstanceID() );
			}
		}

		return complete;
	}

	/// <summary>
	/// Requires _currentItem to be a valid index, not -1.
	/// </summary>
	private DialogueLine GetCurrentDialogue()
	{
		Item item = _items[ _currentItem ];
		DialogueLine dialog;

		if ( item.playedDialog )
		{
			dialog = item.secondaryDialogue;
		}
		else
		{
			dialog = item.primaryDialogues[ _currentDialogue ];
		}

		return dialog;
	}

	/// <summary>
	/// Stops the sound tied to the current state for the selected item; does nothing while no item
	/// is selected.
	/// </summary>
	private void CancelPlayingAudio()
	{
		if ( _currentItem > -1 )
		{
			Item item = _items[ _currentItem ];

			if ( _shopState == eShopState.WaitingForEntry )
			{
				SoundManager.StopSound( _cyclePrompt.soundEvent, GetInstanceID() );
			}
			else if ( _shopState == eShopState.PlayingItemSound )
			{
				SoundManager.StopSound( item.itemSound.soundEvent, GetInstanceID() );
			}
			else if ( _shopState == eShopState.PlayingItemDialogue )
			{
				SoundManager.StopSound( GetCurrentDialogue().soundEvent, GetInstanceID() );
			}
			else if ( _shopState == eShopState.Considering )
			{
				SoundManager.StopSound( _considerPrompt.soundEvent, GetInstanceID() );
			}
			else if ( _shopState == eShopState.Confirming )
			{
				SoundManager.StopSound( _purchasePrompt.soundEvent, GetInstanceID() );
			}
		}
	}
}
