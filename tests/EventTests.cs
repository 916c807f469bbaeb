/*
 * Builds event chains in code to check what each event does, when a chain starts and how waiting
 * events decide they are done. Every chain is an EventManager object whose event components are
 * added disabled. As the second test shows, a chain waits for PlatformManager.SaveGame before
 * starting. Condition and Step build the plain Conditions and Sequence values that several events
 * take.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class EventTests : Game
{
	[Fact]
	public void EventsThatCompleteAtOnceEachTakeEffectInOneChain()
	{
		GameObject go = null, shown = null, hidden = null, flagged = null, unflagged = null, multi = null, played = null;
		EnvironmentSound brook = null;
		StoryFlag set = Make.Asset<StoryFlag>("Set"), unset = Make.Asset<StoryFlag>("Unset");
		Host.Build(() =>
		{
			go = Make.Object("Chain");
			shown = Make.Object("Shown", null, Vector3.zero, false);
			hidden = Make.Object("Hidden");
			flagged = Make.Object("Flagged", null, Vector3.zero, false);
			unflagged = Make.Object("Unflagged", null, Vector3.zero, false);
			multi = Make.Object("Multi", null, Vector3.zero, false);
			played = Make.Object("Played", null, Vector3.zero, false);
			// The brook is added disabled and does not play on start, so it sounds only if the
			// chain enables and plays it.
			brook = Make.AddDisabled<EnvironmentSound>(Make.Object("Brook"), "_sound", Make.Sound("brook", 2.0f, true), "_playOnStart", false);
			// The crow's 30 s repeat delay is far beyond the 2 s run, so hearing it within the
			// test means the chain played it.
			RepeatingSound crow = Make.Add<RepeatingSound>(Make.Object("Crow"), "_sound", Make.Sound("crow", 1.0f), "_delayMin", 30.0f, "_delayMax", 30.0f);
			go.AddComponent<Animation>();
			Make.Add<EventManager>(go);
			// With no delay given, this EventDelay logs its description and passes on at once.
			Make.AddDisabled<EventDelay>(go, "description", "first");
			Make.AddDisabled<EventGiveItem>(go, "_item", Scenes.Shields[1]);
			Make.AddDisabled<EventItemsSetObjectActive>(go, "_items", new ItemStats[] { Scenes.Shields[1] }, "_activeObject", shown);
			Make.AddDisabled<EventOverrideItem>(go, "_item", Scenes.Swords[1]);
			Make.AddDisabled<EventEnableDisableObjects>(go, "_objects", new GameObject[] { hidden }, "_enable", false);
			Make.AddDisabled<EventEnableDisableComponents>(go, "_components", new MonoBehaviour[] { brook });
			Make.AddDisabled<EventStoryFlagSetFlag>(go, "_storyFlag", set);
			Make.AddDisabled<EventStoryFlagSetObjectActive>(go, "_storyFlag", set, "_trueObject", flagged, "_falseObject", unflagged);
			// Only one of the two conditions must pass; set passes, so multi is enabled.
			Make.AddDisabled<EventMultiFlagEnableOrDisableObject>(go, "_isRepeatable", true, "_objectToEnableOrDisable", multi, "_enableObject", true,
				"_keepThisObjectEnabled", true, "numberOfConditionsToPass", 1, "_conditions", new Conditions[] { Condition(unset), Condition(set) });
			Make.AddDisabled<EventPlayerStateChange>(go, "enableBow", true, "enableSword", false);
			Make.AddDisabled<EventSetDifficulty>(go, "_difficulty", CombatManager.Difficulties.Hard);
			Make.AddDisabled<EventSetPlayerGender>(go, "_gender", Player.eGender.Male);
			Make.AddDisabled<EventSetCombatTransitionAudio>(go, "_set", false);
			// The snapshot needs only a name, which the log line shows together with its 2 s
			// duration.
			Make.AddDisabled<EventTransitionSnapshot>(go, "_snapShot", new AudioMixerSnapshot { name = "Cave" }, "_duration", 2.0f);
			Make.AddDisabled<EventPremonition>(go, "_playGameObject", played);
			Make.AddDisabled<EventResetMeleePositions>(go);
			Make.AddDisabled<EventSwitchPlayerControls>(go, "_controlType", ControlType.Locomotion);
			Make.AddDisabled<EventControlForceFeedback>(go, "_forceFeedback", Make.Asset<ForceFeedback>("Rumble", "_strength", 0.7f, "_time", 5.0f));
			Make.AddDisabled<EventControlEnvironmentSound>(go, "_sounds", new EnvironmentSound[] { brook });
			Make.AddDisabled<EventControlRepeatingSound>(go, "_sound", crow);
			Make.AddDisabled<EventAnimationPlayer>(go, "GOToAnimate", go);
			Make.AddDisabled<EventManualSave>(go);
		});
		// The player is placed at (3, 0, 4) before the save so that EventResetMeleePositions moves
		// the slots' parent there.
		PlayerManager.Player.transform.position = new Vector3(3, 0, 4);
		PlatformManager.SaveGame(Scenes.Level);
		// Every event in this chain completes at once, so 2 s is enough for the whole chain to run
		// and deactivate.
		Run(2.0f);

		Assert.False(go.activeSelf);
		Assert.Contains("Event Delay - Description = first", Said());
		Assert.Same(Scenes.Shields[1], PlayerManager.Player.ShieldStats);
		Assert.Same(Scenes.Swords[1], PlayerManager.Player.WeaponStats);
		Assert.True(shown.activeSelf && !hidden.activeSelf && brook.enabled && set.Value);
		Assert.True(flagged.activeSelf && !unflagged.activeSelf && multi.activeSelf && played.activeSelf);
		Assert.True(PlayerManager.Player.enableBow && !PlayerManager.Player.enableSword);
		Assert.Equal(CombatManager.Difficulties.Hard, CombatManager.Instance.Difficulty);
		Assert.Equal(Player.eGender.Male, PlayerManager.Player.Gender);
		Assert.False(CombatManager.CombatTransitionAudio);
		Assert.Contains("Mixer snapshot: Cave (over 2 s)", Said());
		Assert.Equal(new Vector3(3, 0, 4), Scenes.Slots[0].parent.position);
		Assert.Equal(ControlType.Locomotion, PlayerManager.ControlType);
		// The rumble's 0.7 strength reaches the pad's left motor.
		Assert.Equal(0.7f, XInputDotNetPure.GamePad.LastLeftMotor);
		Assert.True(Heard("brook") && Heard("crow"));
		Assert.Contains("EventAnimationPlayer is DONE", Said());
		Assert.Contains("Save done", Said());
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void ChainsWaitForASaveAndALoopingChainStartsAtItsEnabledEventThenRepeats()
	{
		int coin = PlayerManager.Player.Coin;
		// There is no save yet, so this chain waits, and a second later no coin has come.
		Host.Build(() => Make.AddDisabled<EventGiveCoin>(Make.Add<EventManager>(Make.Object("Waiting")).gameObject, "_coin", 100));
		Run(1.0f);
		Assert.Equal(coin, PlayerManager.Player.Coin);
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.2f);
		Assert.Equal(coin + 100, PlayerManager.Player.Coin);

		GameObject go = null;
		Host.Build(() =>
		{
			go = Make.Object("Loop");
			// A looping chain whose second event is the only one enabled, so it starts there
			// (logging Overriding Start Event) and then wraps around to the first.
			Make.Add<EventManager>(go, "_looping", true);
			Make.AddDisabled<EventGiveCoin>(go, "_coin", 1, "delay", 0.5f);
			Make.Add<EventGiveCoin>(go, "_coin", 10, "delay", 0.5f);
		});
		// With 0.5 s delays: +10 at 0.5 s, +1 at 1.0, +10 at 1.5 and +1 at 2.0; the checks at 0.6,
		// 1.1 and 2.1 s see 110, 111 and 122 over the start, counting the 100 from the first
		// chain.
		Run(0.6f);
		Assert.Equal(coin + 110, PlayerManager.Player.Coin);
		Run(0.5f);
		Assert.Equal(coin + 111, PlayerManager.Player.Coin);
		Run(1.0f);
		Assert.Equal(coin + 122, PlayerManager.Player.Coin);
		Assert.True(go.activeSelf);
		Assert.Contains("Overriding Start Event", Said());
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void WaitingEventsCompleteOnlyWhenTheirSoundsEndOrTheirConditionsAreMet()
	{
		GameObject go = null, trader = null;
		EventReactToPlayer react = null;
		EventDetectPlayerExhaustion exhaustion = null;
		Host.Build(() =>
		{
			go = Make.Object("Chain");
			trader = Make.Object("Trader", null, new Vector3(2, 0, 2));
			Make.Add<EventManager>(go);
			// The flag is unset, so this sequencer plays nothing and the chain moves on.
			Make.AddDisabled<EventStoryFlagAudioSequencer>(go, "_storyFlag", Make.Asset<StoryFlag>("Unset"), "size", new Sequence[] { Step("skipped", 0, null) });
			// first plays from 0 s for 1 s; second waits 0.5 s after it, starting at 1.5 s from
			// the trader at (2, 0, 2), and finishes 0.5 s early, at 2.0 s instead of 2.5 s.
			Make.AddDisabled<EventAudioSequencer>(go, "finishSequenceEarlyBySeconds", 0.5f, "size", new Sequence[] { Step("first", 0, null), Step("second", 0.5f, trader) });
			Make.AddDisabled<EventGiveCoin>(go, "_coin", 1);
			// This event needs two increments of KilledEnemy.
			react = Make.AddDisabled<EventReactToPlayer>(go, "_event", EventReactToPlayer.eReactEvent.KilledEnemy, "_eventCount", 2);
			exhaustion = Make.AddDisabled<EventDetectPlayerExhaustion>(go, "_promptTime", 1.0f, "_promptLocation", trader.transform,
				"_swingPrompt", Make.Sound("swing_prompt", 0.5f), "_keepSwingingPrompt", Make.Sound("keep_swinging", 0.5f));
		});
		int coin = PlayerManager.Player.Coin;
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.2f);
		Assert.True(Heard("first"));
		Assert.False(Heard("skipped"));
		Run(1.2f);
		Assert.False(Heard("second"));
		Run(0.3f);
		Assert.Matches(@"Sound: second .* at \(2\.0, 0\.0, 2\.0\)", Said());
		Run(0.2f);
		Assert.Equal(coin, PlayerManager.Player.Coin);
		Run(0.4f);
		// The coin comes only once the sequencer has finished at 2.0 s: none at 1.9 s, and given
		// by 2.3 s.
		Assert.Equal(coin + 1, PlayerManager.Player.Coin);

		PlayerManager.KilledEnemy++;
		Run(0.2f);
		// One kill is not enough, so the event stays enabled.
		Assert.True(react.enabled);
		PlayerManager.KilledEnemy++;
		Run(0.2f);
		Assert.True(react.Played && exhaustion.enabled);

		// After the 1 s prompt time the swing prompt plays; setting Exhausted then completes the
		// last event and the chain deactivates.
		Run(1.0f);
		Assert.True(Heard("swing_prompt"));
		PlayerManager.Player.Exhausted = true;
		Run(0.2f);
		Assert.False(go.activeSelf);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void EnemyEventsSetItsBehaviourAndCounterAndWaitForTheForcedAttackToEnd()
	{
		NewGame();
		EnemySoldier soldier = Object.FindObjectOfType<EnemySoldier>();
		GameObject go = null;
		Host.Build(() =>
		{
			go = Make.Object("Drill");
			Make.Add<EventManager>(go);
			// Three events act on the existing road soldier: a 0.25 counter chance, a stationary
			// combat behaviour, then a forced attack that the chain waits on.
			Make.AddDisabled<EventSetEnemyCounter>(go, "_enemy", soldier, "_counterChance", 0.25f);
			Make.AddDisabled<EventSetEnemyBehaviour>(go, "_enemy", soldier, "_behaviour", BaseEnemy.eBehaviour.CombatStationary);
			Make.AddDisabled<EventForceEnemyAttack>(go, "_enemy", soldier);
		});
		Run(0.5f);
		Assert.Equal(0.25f, Get<float>(soldier, "enemyCounterChance"));
		Assert.Equal(BaseEnemy.eBehaviour.CombatStationary, soldier.Behaviour);
		Assert.True(Heard("soldier_a_voice_preAttack"));
		Run(2.0f);
		// At 2.5 s the attack is still running, so the chain stays active; by 3.5 s the attack has
		// ended and the chain with it.
		Assert.True(soldier.GetAttacking() && go.activeSelf);
		Run(1.0f);
		Assert.False(soldier.GetAttacking() || go.activeSelf);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void AMultiFlagEventNeedsEveryConditionAndActsOnlyOnce()
	{
		StoryFlag a = Make.Asset<StoryFlag>("A"), b = Make.Asset<StoryFlag>("B"), done = Make.Asset<StoryFlag>("Done");
		GameObject gate = null;
		Host.Build(() =>
		{
			gate = Make.Object("Gate");
			GameObject go = Make.Object("Loop");
			Make.Add<EventManager>(go, "_looping", true);
			// With numberOfConditionsToPass not given, both a and b must be true; done records
			// that the event has acted.
			Make.AddDisabled<EventMultiFlagEnableOrDisableObject>(go, "_hasPlayedFlag", done, "_objectToEnableOrDisable", gate, "_keepThisObjectEnabled", true,
				"_conditions", new Conditions[] { Condition(a), Condition(b) });
			Make.AddDisabled<EventDelay>(go, "delay", 0.5f);
		});
		// With only a true, each pass of the loop leaves gate alone.
		a.Value = true;
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.7f);
		Assert.True(gate.activeSelf);
		// Once b is also true, the next pass disables gate and sets done.
		b.Value = true;
		Run(0.6f);
		Assert.False(gate.activeSelf);
		Assert.True(done.Value);
		// gate is switched back on by hand, and with done set the loop leaves it on.
		gate.SetActive(true);
		Run(1.2f);
		Assert.True(gate.activeSelf);
	}

	/// <summary>
	/// A condition that passes while the flag is true.
	/// </summary>
	static Conditions Condition(StoryFlag flag)
	{
		Conditions condition = new Conditions();
		condition.flagToCompare = flag;
		condition.flagCompareValue = true;
		return condition;
	}

	/// <summary>
	/// A step playing a 1 s clip after the given delay; with a source object it plays from there
	/// through the controller source, otherwise front-centre.
	/// </summary>
	static Sequence Step(string clip, float delay, GameObject source)
	{
		Sequence step = new Sequence();
		step.soundEvent = Make.Sound(clip, 1.0f);
		step.delayBeforeCurrent = delay;
		step.sourceOfEvent = source;
		step.sourceOverride = source ? Player.eSoundSources.Controller : Player.eSoundSources.FrontCenter;
		return step;
	}
}
