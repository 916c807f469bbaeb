/*
 * Drives the trader's crossroads choice and shop with key presses, then checks the lines heard,
 * the coin left and the items equipped. OpenShop replays a new game's opening and picks the trade
 * choice, so the three tests that call it start inside the shop with 15 coin. The other two tests
 * work on an EventChoice directly. One walks the crossroads menu. The other builds whole menus
 * from Choice values made by Choice and Dialogue. Private fields such as _choices and _items are
 * read and written by name through Get and Make.Set.
 */
using UnityEngine;
using Xunit;

public class ChoiceShopTests : Game
{
	/// <summary>
	/// From the start: a new game, the opening, then the trader's choice at the crossroads, into the shop.
	/// </summary>
	void OpenShop()
	{
		// Run(9.0f) lets the opening play out before the crossroads; one DownArrow reaches the
		// trade choice and Return picks it, with each press's duration leaving time for the line
		// it starts.
		NewGame();
		Run(9.0f);
		Press(KeyCode.DownArrow, 3.0f);
		Press(KeyCode.Return, 1.0f);
	}

	[Fact]
	public void TheTraderSellsTheSwordForEnoughCoinAndRefusesTheShieldWithout()
	{
		OpenShop();
		// The shop opens with 15 coin; the sword takes 10 of it below, leaving 5, which is too
		// little for the shield.
		Assert.Equal(15, PlayerManager.Player.Coin);
		// The shop's GameObject is kept so its deactivation can be checked after Backspace leaves
		// the shop.
		GameObject shop = Object.FindObjectOfType<EventShop>().gameObject;
		Assert.True(Heard("shop_browse_with_up_down"));

		// The DownArrow moves onto the sword; of the two Returns, one brings the price line and
		// the other completes the purchase, and both lines are checked together afterwards.
		Press(KeyCode.DownArrow, 5.0f);
		Press(KeyCode.Return, 3.0f);
		Press(KeyCode.Return, 4.0f);
		Assert.True(Heard("trader_sword_costs") && Heard("trader_enjoy_the_sword"));
		Assert.Equal(5, PlayerManager.Player.Coin);
		// Assert.Same demands the exact Swords[1] asset on the player, not merely an equal one.
		Assert.Same(Scenes.Swords[1], PlayerManager.Player.WeaponStats);

		// The sword is owned now, so the shield comes first; it costs more than is left
		Forget();
		Press(KeyCode.DownArrow, 5.0f);
		Assert.True(Heard("shield_shown"));
		Press(KeyCode.Return, 3.0f);
		Press(KeyCode.Return, 2.5f);
		Assert.True(Heard("trader_not_enough_coin"));
		// A refused purchase changes nothing: the coin stays at 5 and the shield is not equipped.
		Assert.Equal(5, PlayerManager.Player.Coin);
		Assert.NotSame(Scenes.Shields[1], PlayerManager.Player.ShieldStats);

		Forget();
		// Backspace from the item list leaves the shop, deactivating its object and returning to
		// the crossroads question.
		Press(KeyCode.Backspace, 1.0f);
		Assert.False(shop.activeSelf);
		Assert.True(Heard("trader_what_will_it_be"));
		// Said() is the whole log, so this rejects an exception logged at any point of the test.
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void TheCrossroadsDeclinesRepeatsTheTradersSecondLineAndAsksBeforeSettingOut()
	{
		NewGame();
		Run(9.0f);
		Press(KeyCode.DownArrow, 3.0f);
		// Backspace at the crossroads declines the choice, yet the meeting is still recorded in
		// MetTrader.
		Press(KeyCode.Backspace, 2.0f);
		Assert.True(Heard("trader_take_your_time"));
		Assert.True(Scenes.MetTrader.Value);

		// The second DownArrow runs past the last choice, so it plays end_of_list instead of
		// moving.
		Press(KeyCode.DownArrow, 0.5f);
		Press(KeyCode.DownArrow, 0.5f);
		Assert.True(Heard("end_of_list"));
		Forget();
		// Returning to the first choice plays its secondary line, choice_trade_again, not the
		// primary line it played on the first visit.
		Press(KeyCode.UpArrow, 0.5f);
		Assert.True(Heard("choice_trade_again"));
		Assert.False(Heard("choice_trade_with_the_trader"));

		// Moving on stops the second line; setting out, then cancelling, returns to the crossroads; confirming takes the road
		EventChoice crossroads = Object.FindObjectOfType<EventChoice>();
		// _choices and each Choice's fields are private, so the trade choice (element 0) is
		// reached by reflection down to secondaryDialogue.soundEvent.
		SoundEvent tradeAgain = Get<SoundEvent>(Get<object>(Get<System.Array>(crossroads, "_choices").GetValue(0), "secondaryDialogue"), "soundEvent");
		// IsSoundPlaying is keyed by the sound and the crossroads' instance ID, so this checks the
		// very line the crossroads started.
		Assert.True(SoundManager.IsSoundPlaying(tradeAgain, crossroads.GetInstanceID()));
		Press(KeyCode.DownArrow, 0.4f);
		Assert.False(SoundManager.IsSoundPlaying(tradeAgain, crossroads.GetInstanceID()));
		Run(2.6f);
		// Return on the next choice asks for confirmation instead of leaving at once.
		Press(KeyCode.Return, 3.0f);
		Assert.True(Heard("confirm_leave_the_trader_behind"));
		Forget();
		// Cancelling the confirmation goes back to the crossroads, which asks again.
		Press(KeyCode.Backspace, 1.0f);
		Assert.True(Heard("trader_what_will_it_be"));
		Press(KeyCode.DownArrow, 0.5f);
		Press(KeyCode.DownArrow, 3.0f);
		// The first Return only brings the confirmation, so narrator_walk_north is still unheard;
		// the second confirms, plays it and hands control to Locomotion.
		Press(KeyCode.Return, 1.0f);
		Assert.False(Heard("narrator_walk_north"));
		Press(KeyCode.Return, 1.0f);
		Assert.True(Heard("narrator_walk_north"));
		Assert.Equal(ControlType.Locomotion, PlayerManager.ControlType);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void TheShopRepeatsAnItemWithItsSecondLineAndACancelledPurchaseCostsNothing()
	{
		OpenShop();
		// Two DownArrows pass the sword and reach the shield; the UpArrow after Forget returns to
		// the sword.
		Press(KeyCode.DownArrow, 5.0f);
		Press(KeyCode.DownArrow, 5.0f);
		Forget();
		Press(KeyCode.UpArrow, 4.0f);
		// A revisited item plays its second line, trader_the_sword_again, and not its first.
		Assert.True(Heard("trader_the_sword_again"));
		Assert.False(Heard("trader_about_the_sword"));

		// Return opens the purchase prompt and Backspace cancels it before any coin is taken, so
		// the coin stays at 15.
		Press(KeyCode.Return, 3.0f);
		Forget();
		Press(KeyCode.Backspace, 1.0f);
		Assert.True(Heard("shop_browse_with_up_down"));
		Assert.Equal(15, PlayerManager.Player.Coin);
		Assert.NotSame(Scenes.Swords[1], PlayerManager.Player.WeaponStats);
		// The sword is first in the list, so UpArrow from it plays end_of_list.
		Press(KeyCode.UpArrow, 0.5f);
		Assert.True(Heard("end_of_list"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void AnItemLeftHalfwayThroughItsLinesGivesTheNextItemItsOwnFirstLine()
	{
		OpenShop();
		EventShop shop = Object.FindObjectOfType<EventShop>();
		// _items is private; element 0 is the sword.
		System.Array items = Get<System.Array>(shop, "_items");
		object sword = items.GetValue(0);
		// The sword gets two primary lines of 2.5 s and 2.0 s, so staying on it for 4 s reaches
		// the second.
		Make.Set(sword, "primaryDialogues", new DialogueLine[] { Make.Line(Make.Sound("trader_about_the_sword", 2.5f)), Make.Line(Make.Sound("trader_more_about_the_sword", 2.0f)) });
		// If the item type is a struct, GetValue returned a boxed copy, and the change only
		// reaches the shop once it is written back with SetValue.
		items.SetValue(sword, 0);

		// After 4 s the 2.5 s first line has ended and the second has begun.
		Press(KeyCode.DownArrow, 4.0f);
		Assert.True(Heard("trader_more_about_the_sword"));
		Press(KeyCode.DownArrow, 4.0f);
		// Leaving the sword partway through its lines does not carry over: the shield starts with
		// its own first line.
		Assert.True(Heard("trader_about_the_shield"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void ChoicesFollowTheirStoryFlagsAndACancelOrNoValidChoiceEndsTheEvent()
	{
		// The flag starts false, so a choice that needs it true stays hidden until the test sets
		// it.
		StoryFlag flag = Make.Asset<StoryFlag>("Flag");
		GameObject menu = null, empty = null, cancelled = null, noChoices = null;
		Host.Build(() =>
		{
			cancelled = Make.Object("Cancelled", null, Vector3.zero, false);
			noChoices = Make.Object("NoChoices", null, Vector3.zero, false);
			menu = Make.Object("Menu");
			Make.Add<EventManager>(menu);
			// Three choices, in order: shown only when flag is true, always shown with two lines,
			// and shown only while flag is false; each uses the decline line that Choice gives it.
			Make.AddDisabled<EventChoice>(menu, "_cancelObject", cancelled, "_selectSoundEvent", Make.Sound("select", 0.3f), "_endOfListSoundEvent", Make.Sound("end_of_list", 0.3f),
				"_choices", Make.Values(typeof(EventChoice), "Choice", Choice(flag, true, "when_flagged"), Choice(null, false, "always_1", "always_2"), Choice(flag, false, "unless_flagged")));
			empty = Make.Object("Empty");
			Make.Add<EventManager>(empty);
			// The only choice in this menu needs flag true, so with flag false it has no valid
			// choice at all.
			Make.AddDisabled<EventChoice>(empty, "_noChoicesObject", noChoices, "_choices", Make.Values(typeof(EventChoice), "Choice", Choice(flag, true, "when_flagged")));
		});
		// The chains built above only start once a save exists.
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.5f);
		// With no valid choice, the Empty chain turns on its _noChoicesObject and deactivates
		// itself.
		Assert.True(noChoices.activeSelf);
		Assert.False(empty.activeSelf);

		// With flag false the first valid choice is the always-shown one; its two 1 s lines both
		// play within 2.5 s.
		Press(KeyCode.DownArrow, 2.5f);
		Assert.True(Heard("always_1") && Heard("always_2"));
		Press(KeyCode.DownArrow, 0.5f);
		Assert.True(Heard("unless_flagged"));
		Assert.False(Heard("when_flagged"));
		// Setting flag makes when_flagged valid and unless_flagged hidden while the menu is open;
		// the two UpArrows then go from unless_flagged to always_1 to when_flagged.
		flag.Value = true;
		Press(KeyCode.UpArrow, 0.1f);
		Press(KeyCode.UpArrow, 0.1f);
		Assert.True(Heard("when_flagged"));
		Forget();
		// Going down from when_flagged: one step reaches the always-shown choice, and below it
		// nothing is valid any more, so end_of_list plays.
		Press(KeyCode.DownArrow, 0.1f);
		Press(KeyCode.DownArrow, 2.5f);
		Assert.True(Heard("end_of_list"));

		// A cancel while the choice waits declines it; a cancel before any choice waits ends the event
		Press(KeyCode.Backspace, 1.0f);
		Assert.True(Heard("decline"));
		Assert.True(menu.activeSelf);
		Press(KeyCode.Backspace, 0.5f);
		Assert.True(cancelled.activeSelf);
		Assert.False(menu.activeSelf);
		Assert.DoesNotContain("Exception", Said());
	}

	/// <summary>
	/// Builds one EventChoice.Choice by reflection, with one ChoiceDialogue per line in the given
	/// order, a line named decline for declining, and the flag with the value it must hold for the
	/// choice to show; a null flag is used for the always-shown choice.
	/// </summary>
	static object Choice(StoryFlag flag, bool condition, params string[] lines)
	{
		object[] dialogues = new object[lines.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			dialogues[i] = Dialogue(lines[i]);
		}
		return Make.Value(typeof(EventChoice), "Choice", "dialogues", Make.Values(typeof(EventChoice), "ChoiceDialogue", dialogues),
			"declineDialogue", Dialogue("decline"), "storyFlag", flag, "flagPlayCondition", condition);
	}

	/// <summary>
	/// Every line is a 1 s sound played from the front-centre source.
	/// </summary>
	static object Dialogue(string line)
	{
		return Make.Value(typeof(EventChoice), "ChoiceDialogue", "soundEvent", Make.Sound(line, 1.0f), "soundOverride", Player.eSoundSources.FrontCenter);
	}
}
