using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : Game
{
	InteractionManager _manager;
	CaroselManager _carousel;
	Light _light;
	InteractionTrigger _trigger;
	GameObject _secondCamera;
	InteractionNode _greet, _menu, _sword, _axe, _buy, _paid, _tooDear, _farewell;
	InteractionSet _wares;

	/// <summary>
	/// A node asset, a placeholder sound for each of its sounds ("id_MainSound", "id_SecondarySound", "id_transitionSound").
	/// </summary>
	static InteractionNode Node(string id, InteractionTypes type, InteractionNode next = null, InteractionNode cancel = null, int strength = 0, int cost = 0)
	{
		return Make.Asset<InteractionNode>(id, "InteractionID", id, "Type", type, "nextNode", next, "cancelNode", cancel, "weaponStrengthTEMP", strength, "weaponCostTEMP", cost);
	}

	/// <summary>
	/// A trader's scene: the player spawns before the trader and walks in; the trader greets, offers three wares on a carousel
	/// (and a rusty knife no better than the player's blade), sells for 20 debug gold, and says farewell on cancel.
	/// </summary>
	void Trader()
	{
		_farewell = Node("farewell", InteractionTypes.Quit);
		_menu = Node("menu", InteractionTypes.Choices, null, _farewell);
		_greet = Node("greet", InteractionTypes.Blurb, _menu);
		_paid = Node("paid", InteractionTypes.Purchase, _menu);
		_buy = Node("buy_it", InteractionTypes.Decision, _paid, _menu);
		_tooDear = Node("too_dear", InteractionTypes.Blurb, _menu);
		_sword = Node("sword", InteractionTypes.SaleItem, Node("sword_price", InteractionTypes.SaleItem, _buy, _tooDear, 0, 10), null, 2, 10);
		_axe = Node("axe", InteractionTypes.SaleItem, Node("axe_price", InteractionTypes.SaleItem, _buy, _tooDear, 0, 500), null, 3, 500);
		InteractionNode knife = Node("knife", InteractionTypes.SaleItem, _buy, null, 1, 1);
		InteractionNode bow = Node("bow", InteractionTypes.SaleItem, _buy, null, 4, 30);
		_wares = Make.Asset<InteractionSet>("wares", "Choices", new InteractionNode[] { knife, _sword, _axe, bow }, "ListEnd", Node("list_end", InteractionTypes.ListEnd),
			"NothingActive", Node("sold_out", InteractionTypes.Blurb, _farewell), "useCarousel", true);
		Make.Set(_menu, "InteractionSet", _wares);
		_greet.AudioPosition = AudioRelativePositions.FrontLeft;

		Host.RegisterScene("Trader", () =>
		{
			Make.Add<PlayerSpawnPoint>(Make.Object("SpawnPoint"), "_reflectionSnapShot", new AudioMixerSnapshot());
			GameObject rig = Make.Object("AudioRig");
			Make.Add<MoveWithPlayer>(rig, "_playerSource", Player.eSoundSources.Head);
			rig.AddComponent<RelativeAudioRigHandler>();
			Make.Add<RelativeAudioPosition>(Make.Object("Root", rig.transform), "positionID", AudioRelativePositions.Root);
			Make.Add<RelativeAudioPosition>(Make.Object("FrontLeft", rig.transform, new Vector3(-1, 0, 1)), "positionID", AudioRelativePositions.FrontLeft);

			GameObject visual = Make.Object("sword_visual", null, new Vector3(0, -50, 0));
			visual.AddComponent<Graphic>();
			Make.Set(_sword, "CarouselItem", visual);
			Make.Set(_axe, "CarouselItem", Make.Object("axe_visual", null, new Vector3(0, -50, 0)));
			Make.Set(bow, "CarouselItem", Make.Object("bow_visual", null, new Vector3(0, -50, 0)));

			GameObject trader = Make.Object("Trader", null, new Vector3(0, 0, 3));
			Make.Collider(trader, 1.0f);
			_carousel = Make.Add<CaroselManager>(Make.Object("Carousel", trader.transform, new Vector3(0, 1, 0), false));
			_light = Make.Object("Lamp", trader.transform).AddComponent<Light>();
			_secondCamera = Make.Object("ShopCamera", trader.transform, Vector3.zero, false);
			GameObject fade = Make.Object("Fade", trader.transform);
			_manager = Make.Add<InteractionManager>(trader,
				"carosel", _carousel,
				"caroselVisuals", Make.Object("CarouselVisuals", trader.transform, Vector3.zero, false),
				"lightController", Make.Add<LightController>(trader, "lights", new Light[] { _light }),
				"crossfadeController", Make.Add<CrossfadeController>(fade, "FadeGraphic", fade.AddComponent<Graphic>(), "SecondaryCamera", _secondCamera),
				"DEBUG_GOLD", 20);
			_trigger = Make.Add<InteractionTrigger>(trader, "targetNode", _greet, "interactionManager", _manager);
		});
		SceneController.LoadScene("Trader");
		Run(0.5f);
		PlayerManager.SwitchControlType(ControlType.Locomotion);
	}

	/// <summary>
	/// Clicks the manager's debug GUI at a point.
	/// </summary>
	void Click(float x, float y, float thenRun)
	{
		Input.SetMousePosition(new Vector2(x, y));
		Input.SetMouseButton(0, true);
		Run(0.1f);
		Input.SetMouseButton(0, false);
		Run(thenRun);
	}

	/// <summary>
	/// Walks up to the trader until the interaction takes control.
	/// </summary>
	void Enter()
	{
		Input.SetKey(KeyCode.W, true);
		for (float t = 0; t < 3.0f && PlayerManager.ControlType != ControlType.UI; t += Frame)
		{
			Run(Frame);
		}
		Input.SetKey(KeyCode.W, false);
	}

	string Line(string clip)
	{
		return Said().Split('\n').First(line => line.Contains("Sound: " + clip + " "));
	}

	[Fact]
	public void WalkingUpToTheTraderPlaysTheNodesInTurnAndCancelQuitsBackToWalking()
	{
		Trader();
		Enter();
		Assert.Contains("at (-1.0, 1.7, ", Line("greet_MainSound"));
		Run(0.9f);
		Assert.False(Heard("menu_MainSound"));
		Run(2.0f);
		Assert.True(Said().IndexOf("greet_MainSound") < Said().IndexOf("menu_MainSound"));
		Assert.True(_secondCamera.activeSelf);
		Press(KeyCode.D, 1.5f);
		Assert.True(Heard("sword_MainSound"));

		Press(KeyCode.Backspace, 0.5f);
		Assert.True(Heard("farewell_MainSound"));
		Assert.Equal(ControlType.UI, PlayerManager.ControlType);
		Run(1.5f);
		Assert.Equal(ControlType.Locomotion, PlayerManager.ControlType);
		Assert.Equal(0.0f, _light.intensity);
		Assert.False(_secondCamera.activeSelf);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void BrowsingAnnouncesAWareInFullOnceThenShortAndTheEndOfTheList()
	{
		Trader();
		Enter();
		Run(2.5f);
		Assert.Equal(3, _carousel.transform.childCount);
		Press(KeyCode.D, 1.5f);
		Assert.True(Heard("sword_MainSound"));
		Assert.Equal(new Vector3(0, 0, 1), _carousel.transform.GetChild(0).localPosition);

		Press(KeyCode.D, 1.5f);
		Assert.True(Heard("menu_transitionSound"));
		Assert.True(Heard("axe_MainSound"));
		Assert.Equal(new Vector3(0, 0, 1), _carousel.transform.GetChild(1).localPosition);

		Press(KeyCode.D, 1.5f);
		Forget();
		Press(KeyCode.D, 2.5f);
		Assert.True(Said().IndexOf("list_end_MainSound") < Said().IndexOf("bow_SecondarySound"));
		Press(KeyCode.A, 1.5f);
		Assert.True(Heard("axe_SecondarySound"));
		Assert.False(Heard("axe_MainSound") || Heard("bow_MainSound") || Heard("knife"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void BuyingWithCoinPaysAndDropsTheWareAndWithoutCoinIsRefused()
	{
		Trader();
		Enter();
		Run(2.5f);
		Press(KeyCode.D, 1.5f);
		Press(KeyCode.Return, 2.5f);
		Assert.True(Heard("buy_it_MainSound"));
		Assert.Equal(20, Get<int>(_manager, "DEBUG_GOLD"));

		Press(KeyCode.Return, 3.0f);
		Assert.True(Said().IndexOf("paid_MainSound") < Said().LastIndexOf("menu_MainSound"));
		Assert.Equal(10, Get<int>(_manager, "DEBUG_GOLD"));
		Assert.Equal(2, Get<int>(_manager, "DEBUG_WEAPONSTRENGTH"));
		Assert.Equal("axe_visual(Clone)", _carousel.transform.GetChild(0).name);
		Assert.Equal(2, _carousel.transform.childCount);

		Forget();
		Press(KeyCode.D, 1.5f);
		Press(KeyCode.Return, 3.0f);
		Assert.True(Heard("axe_price_MainSound"));
		Assert.True(Said().IndexOf("too_dear_MainSound") < Said().IndexOf("menu_MainSound"));
		Assert.False(Heard("buy_it"));
		Assert.Equal(10, Get<int>(_manager, "DEBUG_GOLD"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void BlankRunsOnDecisionAndQuestWaitForConfirmAndNothingToSellSaysFarewell()
	{
		Trader();
		InteractionNode errand = Node("errand", InteractionTypes.Quest, _menu);
		Make.Set(_trigger, "targetNode", Node("hm", InteractionTypes.Blank, Node("trade", InteractionTypes.Decision, errand, _farewell)));
		Make.Set(_manager, "DEBUG_WEAPONSTRENGTH", 5, "TESTFBOOL", true);
		Enter();
		Run(3.0f);
		Assert.True(Said().IndexOf("hm_MainSoundF") < Said().IndexOf("trade_MainSoundF"));
		Assert.False(Heard("errand"));

		Press(KeyCode.Return, 3.0f);
		Assert.True(Heard("errand_MainSoundF"));
		Assert.False(Heard("menu"));
		Press(KeyCode.Return, 4.5f);
		Assert.True(Said().IndexOf("sold_out_MainSoundF") < Said().IndexOf("farewell_MainSoundF"));
		Assert.Equal(ControlType.Locomotion, PlayerManager.ControlType);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void TheCrossfadeTakesItsWholeTime()
	{
		Trader();
		CrossfadeController crossfade = Object.FindObjectOfType<CrossfadeController>();
		crossfade.JustFadeIn(0);
		crossfade.JustFadeOut(1.0f);
		Run(0.5f);
		Assert.InRange(Get<Graphic>(crossfade, "FadeGraphic").color.a, 0.4f, 0.6f);
	}

	[Fact]
	public void TheDebugButtonsBrowseConfirmAndCancel()
	{
		Trader();
		Enter();
		Run(2.5f);
		Click(15, 145, 1.5f);
		Click(15, 145, 1.5f);
		Assert.True(Heard("axe_MainSound"));
		Click(15, 125, 1.5f);
		Assert.True(Heard("sword_SecondarySound"));
		Click(175, 45, 2.5f);
		Assert.True(Heard("buy_it_MainSound"));

		Forget();
		Click(15, 45, 1.5f);
		Assert.True(Heard("menu_MainSound"));
		Assert.False(Heard("paid"));
		Assert.DoesNotContain("Exception", Said());
	}
}
