/*
 * Builds the game's scenes in code: a set of manager objects that survive scene loads, plus one
 * builder each for the main menu and the level, handed to Host under their scene names. Start
 * passes Persistent to Host.Build, registers both builders, then asks GameManager to load the main
 * menu. Persistent fills the static properties below, and BuildLevel, BuildSquad and Soldier read
 * them (Swords[1], Shields[1], MetTrader, Movement, EnemyBow), so the level can only be built
 * after Persistent has run. Every component goes through Make, which sets serialized fields by
 * name and fills empty sound fields with silent clips.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

/// <summary>
/// The game's scenes, built in code as the Unity editor would have saved them: the persistent objects,
/// the main menu and one level. Each is registered under its scene name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Used as the registered scene name, as GameManager's _mainMenuScene, as a jump-menu path and
	/// as the scene EventSceneEnd loads, so all of these stay in step by sharing this constant.
	/// </summary>
	public const string MainMenu = "MainMenu";
	/// <summary>
	/// Registered scene name of the level; also the new game's _startLevel, a jump-menu path and
	/// the name of that path's child object.
	/// </summary>
	public const string Level = "Valley";

	// The persistent assets that the scenes share
	public static GameSaveData SaveData { get; private set; }
	/// <summary>
	/// Swords and Shields are filled in BuildPlatforms in cheapest-first order, so index 1 is the
	/// fine sword and the oak shield that the level's shop sells.
	/// </summary>
	public static WeaponMeleeStatsPlayer[] Swords { get; private set; }
	public static ShieldStats[] Shields { get; private set; }
	/// <summary>
	/// Placed in the save data's first story-flag slot and set as the trade choice's primaryPlayed,
	/// so both refer to the same asset.
	/// </summary>
	public static StoryFlag MetTrader { get; private set; }
	/// <summary>
	/// One ranged-stats asset shared by every soldier rather than one per soldier.
	/// </summary>
	public static WeaponRangedStatsEnemy EnemyBow { get; private set; }
	/// <summary>
	/// Created in BuildPlayer and reused by each soldier, so player and enemies share one set of
	/// step sounds.
	/// </summary>
	public static MovementSet Movement { get; private set; }
	/// <summary>
	/// Order None, Left, Center, Right, passed as the combat manager's _meleeSlots.
	/// </summary>
	public static Transform[] Slots { get; private set; }

	/// <summary>
	/// Builds the persistent objects, registers the scenes and loads the main menu, as the game's first scene does.
	/// </summary>
	public static void Start()
	{
		// The two builders are registered before LoadMainMenu is called, so the scene name it and
		// the menu buttons ask for is already known to Host.
		Host.Build(Persistent);
		Host.RegisterScene(MainMenu, BuildMainMenu);
		Host.RegisterScene(Level, BuildLevel);
		GameManager.LoadMainMenu();
	}

	#region Persistent objects

	/// <summary>
	/// Every persistent manager goes through here. Make.Object with no parent yields a root object,
	/// which is what DontDestroyOnLoad acts on, so these survive every scene change.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject go = Make.Object(name);
		Object.DontDestroyOnLoad(go);
		return go;
	}

	static void Persistent()
	{
		// Tells the GameManager which registered scene counts as the main menu.
		Make.Add<GameManager>(Root("GameManager"), "_mainMenuScene", MainMenu);

		// Sound: the pool of voices and the reflection snapshots
		GameObject sound = Root("SoundManager");
		// A fixed pool of 32 voices. Each is an inactive child with its own AudioSource,
		// playOnAwake off so nothing sounds at creation, wrapped in an AudioWrapper that the
		// SoundManager receives as _soundWrappers.
		AudioWrapper[] wrappers = new AudioWrapper[32];
		for (int i = 0; i < wrappers.Length; i++)
		{
			GameObject voice = Make.Object("Voice " + i, sound.transform, Vector3.zero, false);
			AudioSource source = voice.AddComponent<AudioSource>();
			source.playOnAwake = false;
			wrappers[i] = Make.Add<AudioWrapper>(voice, "_audioSource", source);
		}
		// Only the first reflection layer gets a snapshot; the other two entries are left null.
		Make.Add<SoundManager>(sound,
			"_defaultMixer", Mixer<AudioMixerGroup>("Master"),
			"_reflectionLayers", new AudioMixerSnapshot[] { Mixer<AudioMixerSnapshot>("Global Reflections"), null, null },
			"_soundWrappers", wrappers);

		// These three fill SaveData, Swords, Shields, MetTrader, EnemyBow and Movement, which the
		// scene builders later read.
		BuildPlayer();
		BuildInput();
		BuildPlatforms();

		// Combat: the slots around the player, and the combat transition
		GameObject combat = Root("CombatManager");
		Transform slotRoot = Make.Object("Slots", combat.transform).transform;
		// Local positions around the slot root: None sits 6 units ahead, Center 1.5 ahead, Left
		// and Right mirrored at x ∓1.3 and 0.75 ahead.
		Slots = new Transform[]
		{
			Make.Object("None", slotRoot, new Vector3(0, 0, 6)).transform,
			Make.Object("Left", slotRoot, new Vector3(-1.3f, 0, 0.75f)).transform,
			Make.Object("Center", slotRoot, new Vector3(0, 0, 1.5f)).transform,
			Make.Object("Right", slotRoot, new Vector3(1.3f, 0, 0.75f)).transform,
		};
		// Make.Sounds fills the combat manager's still-empty SoundEvent fields with placeholders
		// prefixed "combat_", e.g. a field _hitSound would get "combat_hitSound". Each difficulty
		// modifier array has three entries, one per difficulty index.
		Make.Sounds(Make.Add<CombatManager>(combat,
			"_slotRoot", slotRoot,
			"_meleeSlots", Slots,
			"_startSnapShots", new AudioMixerSnapshot[] { Mixer<AudioMixerSnapshot>("Combat") },
			"_endSnapShots", new AudioMixerSnapshot[] { Mixer<AudioMixerSnapshot>("Exploration") },
			"_difficultyModifierHitPoint", new float[] { 1.0f, 2.0f, 0.6f },
			"_difficultyModifierDamageDealt", new float[] { 1.0f, 2.0f, 0.5f },
			"_difficultyModifierEnemyCriticalHitDamage", new float[] { 1.0f, 0.5f, 1.5f },
			"_difficultyModifierCoordinatedAttackTime", new float[] { 1.0f, 1.5f, 0.7f }), "combat");

		// Arrows wait far below the valley until they are shot
		GameObject projectiles = Root("ProjectileManager");
		// Six arrows, each parked 100 units below the origin with its trigger collider (radius
		// 0.1) created disabled.
		WeaponProjectile[] arrows = new WeaponProjectile[6];
		for (int i = 0; i < arrows.Length; i++)
		{
			GameObject arrow = Make.Object("Arrow " + i, projectiles.transform, new Vector3(0, -100, 0));
			arrows[i] = Make.Add<WeaponProjectile>(arrow, "_arrowCollider", Make.Collider(arrow, 0.1f, true, false));
		}
		// This field name is lowercase and public, unlike most, and is passed exactly as declared.
		Make.Add<ProjectileManager>(projectiles, "arrows", arrows);

		// The camera rig: the head moves with the player, the look is where the player listens from
		GameObject cameraRig = Root("CameraManager");
		// HeadLook is a child of HeadMove, so the camera on HeadLook turns on its own while moving
		// with HeadMove.
		Transform headMove = Make.Object("HeadMove", cameraRig.transform).transform;
		Transform headLook = Make.Object("HeadLook", headMove).transform;
		Make.Add<CameraManager>(cameraRig, "_camera", headLook.gameObject.AddComponent<Camera>(), "_headMove", headMove, "_headLook", headLook);

		BuildPauseMenu();

		// Sized to the count of MusicTransitionList names. The loop starts at 1, so slot 0 stays
		// null. Each track loops for 120 s, named from its enum name, e.g. Adventure01 becomes
		// "music_adventure01".
		SoundEvent[] music = new SoundEvent[System.Enum.GetNames(typeof(MusicTransitionList)).Length];
		for (int i = 1; i < music.Length; i++)
		{
			music[i] = Make.Sound("music_" + ((MusicTransitionList)i).ToString().ToLowerInvariant(), 120.0f, true);
		}
		Make.Add<MusicManager>(Root("MusicManager"), "_music", music);
	}

	/// <summary>
	/// Creates the object with its parameterless constructor and only a name; no mixer asset is
	/// loaded behind it.
	/// </summary>
	static T Mixer<T>(string name) where T : Object, new()
	{
		T mixer = new T();
		mixer.name = name;
		return mixer;
	}

	/// <summary>
	/// The player lives under the persistent PlayerManager root, so it survives scene loads. It is
	/// tagged "Player" and gets a solid (non-trigger) body collider of radius 0.6 raised 1 unit.
	/// </summary>
	static void BuildPlayer()
	{
		GameObject manager = Root("PlayerManager");
		GameObject go = Make.Object("Player", manager.transform);
		go.tag = "Player";
		Make.Collider(go, 0.6f, false).center = new Vector3(0, 1, 0);

		// Sound sources, in eSoundSources order
		Transform[] sources = new Transform[]
		{
			go.transform,
			Make.Object("Head", go.transform, new Vector3(0, 1.7f, 0)).transform,
			Make.Object("Feet", go.transform).transform,
			Make.Object("LeftShoulder", go.transform, new Vector3(-0.3f, 1.5f, 0)).transform,
			Make.Object("RightShoulder", go.transform, new Vector3(0.3f, 1.5f, 0)).transform,
			Make.Object("FrontCenter", go.transform, new Vector3(0, 1.6f, 1.0f)).transform,
			Make.Object("FrontLeft", go.transform, new Vector3(-0.7f, 1.6f, 0.7f)).transform,
			Make.Object("FrontRight", go.transform, new Vector3(0.7f, 1.6f, 0.7f)).transform,
			Make.Object("Body", go.transform, new Vector3(0, 1.2f, 0)).transform,
			Make.Object("HeadNoLook", go.transform, new Vector3(0, 1.7f, 0)).transform,
		};

		// Shield and sword swing on rigs around the body
		Transform shieldRig = Make.Object("ShieldRig", go.transform).transform;
		// Shield and sword colliders are created as disabled triggers (radius 0.5), and each
		// weapon is told its rig and Renderer.
		GameObject shieldGo = Make.Object("Shield", shieldRig, new Vector3(0, 1.2f, 0.6f));
		Shield shield = Make.Add<Shield>(shieldGo, "_rigTransform", shieldRig, "_collider", Make.Collider(shieldGo, 0.5f, true, false), "_mesh", shieldGo.AddComponent<Renderer>());

		Transform swordRig = Make.Object("SwordRig", go.transform).transform;
		GameObject swordGo = Make.Object("Sword", swordRig, new Vector3(0, 1.2f, 0.3f));
		WeaponMeleePlayer sword = Make.Add<WeaponMeleePlayer>(swordGo, "_rigTransform", swordRig, "_collider", Make.Collider(swordGo, 0.5f, true, false), "_mesh", swordGo.AddComponent<Renderer>());

		// Sized to the ControlType name count and filled by each enum value's index. Only the
		// combat state has its empty sounds filled with "player_" placeholders; the others get
		// none.
		PlayerState[] states = new PlayerState[System.Enum.GetNames(typeof(ControlType)).Length];
		states[(int)ControlType.Locomotion] = go.AddComponent<LocomotionPlayerState>();
		states[(int)ControlType.Combat] = Make.Sounds(go.AddComponent<CombatPlayerState>(), "player");
		states[(int)ControlType.Hunting] = go.AddComponent<HuntingPlayerState>();
		states[(int)ControlType.Cinema] = go.AddComponent<CinemaPlayerState>();
		states[(int)ControlType.UI] = go.AddComponent<UIPlayerState>();

		// No fields are given, so the asset holds only placeholders: every empty SoundEvent field,
		// and every enum-sized SoundEvent array, named from the prefix "steps".
		Movement = Make.Asset<MovementSet>("steps");
		// _wallLayer is a bit mask: 1 << 8 selects layer 8 only, value 256. The heartbeat feedback
		// loops, with 0.6 s between its 0.15 s pulses.
		Player player = Make.Add<Player>(go,
			"_states", states,
			"_shield", shield,
			"_playerWeapon", sword,
			"_movementSet", Movement,
			"_voiceSet", Make.Asset<VoiceSet>("player_voice"),
			"_soundSources", sources,
			"_stepDistance", new float[] { 0.8f, 1.2f, 0.6f, 0.0f },
			"_startHitPoints", 8,
			"_hitFeedback", Make.Asset<ForceFeedback>("HitFeedback", "_strength", 0.8f, "_time", 0.3f),
			"_heartbeatFeedback", Make.Asset<ForceFeedback>("HeartbeatFeedback", "_strength", 0.3f, "_time", 0.15f, "_loop", true, "_waitTime", 0.6f),
			"_wallLayer", (LayerMask)(1 << 8));

		Make.Add<PlayerManager>(manager, "_player", player);
	}

	/// <summary>
	/// Each action joins one keyboard key to one generic controller button or axis. Return,
	/// Backspace and Space each back both a Pressed or Released action and a Held one; the terminal
	/// host keeps a pressed key down for Keyboard.HoldTime (0.55 s), so one press counts as held
	/// for that long.
	/// </summary>
	static void BuildInput()
	{
		GameObject go = Root("InputManager");
		InputActions actions = ScriptableObject.CreateInstance<InputActions>();
		actions.name = "Actions";
		actions.ButtonActions = new ButtonAction[]
		{
			Button("MenuConfirm", InputActivateType.Pressed, InputGenericButton.ActionDown, KeyCode.Return),
			Button("MenuCancel", InputActivateType.Pressed, InputGenericButton.ActionRight, KeyCode.Backspace),
			Button("MenuConfirmHeld", InputActivateType.Held, InputGenericButton.ActionDown, KeyCode.Return),
			Button("MenuCancelHeld", InputActivateType.Held, InputGenericButton.ActionRight, KeyCode.Backspace),
			Button("MenuPause", InputActivateType.Pressed, InputGenericButton.Start, KeyCode.Escape),
			Button("ForceSneak", InputActivateType.Held, InputGenericButton.LeftStickButton, KeyCode.Q),
			Button("Magic", InputActivateType.Pressed, InputGenericButton.ActionUp, KeyCode.F),
			Button("RangedFireHeld", InputActivateType.Held, InputGenericButton.RightBumper, KeyCode.Space),
			Button("RangedFireRelease", InputActivateType.Released, InputGenericButton.RightBumper, KeyCode.Space),
		};
		// MenuConfirm, MenuCancel and RangedFire get KeyCode.None on both sides, so they come from
		// controller triggers alone; MenuVertical reads Up as positive and Down as negative.
		actions.AxisActions = new AxisAction[]
		{
			Axis("MenuConfirm", InputGenericAxis.RightTrigger, KeyCode.None, KeyCode.None),
			Axis("MenuCancel", InputGenericAxis.LeftTrigger, KeyCode.None, KeyCode.None),
			Axis("MenuVertical", InputGenericAxis.DPadY, KeyCode.UpArrow, KeyCode.DownArrow),
			Axis("RangedFire", InputGenericAxis.RightTrigger, KeyCode.None, KeyCode.None),
		};
		// Keys are positive X, negative X, positive Y, negative Y: Move maps D/A to turn and W/S
		// to walk, Attack maps L/J and I/K in the same layout.
		actions.TwoAxisActions = new TwoAxisAction[]
		{
			TwoAxis("Move", InputGenericAxis.LeftStickX, InputGenericAxis.LeftStickY, KeyCode.D, KeyCode.A, KeyCode.W, KeyCode.S),
			TwoAxis("Attack", InputGenericAxis.RightStickX, InputGenericAxis.RightStickY, KeyCode.L, KeyCode.J, KeyCode.I, KeyCode.K),
		};
		Make.Add<InputManager>(go, "_eventSystem", go.AddComponent<EventSystem>(), "_inputActions", new InputActions[] { actions });
	}

	/// <summary>
	/// combineType Any with a single ButtonKey, so the one key or the one button triggers the
	/// action.
	/// </summary>
	static ButtonAction Button(string action, InputActivateType type, InputGenericButton button, KeyCode key)
	{
		ButtonAction buttonAction = new ButtonAction();
		buttonAction.action = action;
		buttonAction.activateType = type;
		buttonAction.combineType = InputCombineType.Any;
		ButtonKey buttonKey = new ButtonKey();
		buttonKey.button = button;
		buttonKey.key = key;
		buttonAction.buttonKeys = new ButtonKey[] { buttonKey };
		return buttonAction;
	}

	static AxisAction Axis(string action, InputGenericAxis axis, KeyCode positive, KeyCode negative)
	{
		AxisAction axisAction = new AxisAction();
		axisAction.action = action;
		AxisKey axisKey = new AxisKey();
		axisKey.axis = axis;
		axisKey.positiveKey = positive;
		axisKey.negativeKey = negative;
		axisAction.axisKeys = new AxisKey[] { axisKey };
		return axisAction;
	}

	static TwoAxisAction TwoAxis(string action, InputGenericAxis x, InputGenericAxis y, KeyCode positiveX, KeyCode negativeX, KeyCode positiveY, KeyCode negativeY)
	{
		TwoAxisAction twoAxisAction = new TwoAxisAction();
		twoAxisAction.action = action;
		TwoAxisKey key = new TwoAxisKey();
		key.axisX = x;
		key.axisY = y;
		key.positiveKeyX = positiveX;
		key.negativeKeyX = negativeX;
		key.positiveKeyY = positiveY;
		key.negativeKeyY = negativeY;
		twoAxisAction.twoAxisKeys = new TwoAxisKey[] { key };
		return twoAxisAction;
	}

	/// <summary>
	/// Besides the three platforms (each on its own inactive object), this builds the items and the
	/// save data, because PlatformManager is the component that receives SaveData.
	/// </summary>
	static void BuildPlatforms()
	{
		GameObject go = Root("PlatformManager");
		Platform[] platforms = new Platform[]
		{
			Make.Object("PC_NoDRM", go.transform, Vector3.zero, false).AddComponent<PlatformPC_NoDRM>(),
			Make.Object("PC_Steam", go.transform, Vector3.zero, false).AddComponent<PlatformPC_Steam>(),
			Make.Object("PS4", go.transform, Vector3.zero, false).AddComponent<PlatformPS4>(),
		};

		// Sword(name, cost, damage): the rusty sword costs 0 with damage 1 (heavy 2); the fine
		// sword costs 10 with damage 2 (heavy 4).
		Swords = new WeaponMeleeStatsPlayer[] { Sword("rusty_sword", 0, 1), Sword("fine_sword", 10, 2) };
		Shields = new ShieldStats[] { Shield("old_shield", 0), Shield("oak_shield", 25) };
		EnemyBow = Make.Asset<WeaponRangedStatsEnemy>("enemy_bow", "Speed", 12.0f, "baseDamage", 1);
		MetTrader = Make.Asset<StoryFlag>("MetTrader");

		// Sized by GameSaveData.STORYFLAGS_SIZE; only slot 0 is filled, the rest stay null.
		StoryFlag[] flags = new StoryFlag[GameSaveData.STORYFLAGS_SIZE];
		flags[0] = MetTrader;
		SaveData = Make.Asset<GameSaveData>("GameSaveData",
			"_meleeWeapons", Swords,
			"_rangedWeapons", new WeaponRangedStats[] { Make.Asset<WeaponRangedStatsPlayer>("hunting_bow", "Speed", 15.0f, "ReloadTime", 1.0f, "baseDamage", 1) },
			"_armour", new Armour[] { Armour("leather_armour", 0), Armour("mail_armour", 40) },
			"_shields", Shields,
			"_storyFlags", flags);

		Make.Add<PlatformManager>(go, "_platforms", platforms, "_saveData", SaveData);
	}

	/// <summary>
	/// heavyBaseDamage is always twice baseDamage. staminaThresholds and swingDuration both have
	/// four entries.
	/// </summary>
	static WeaponMeleeStatsPlayer Sword(string name, int cost, int damage)
	{
		return Make.Asset<WeaponMeleeStatsPlayer>(name, "_cost", cost, "baseDamage", damage, "heavyBaseDamage", damage * 2,
			"swingCooldown", 0.2f, "staminaCost", 0.25f,
			"staminaThresholds", new float[] { 0.0f, 0.4f, 0.6f, 0.8f },
			"swingDuration", new float[] { 0.4f, 0.45f, 0.5f, 0.6f });
	}

	static ShieldStats Shield(string name, int cost)
	{
		return Make.Asset<ShieldStats>(name, "_cost", cost);
	}

	static Armour Armour(string name, int cost)
	{
		return Make.Asset<Armour>(name, "_cost", cost, "NoiseRadius", 2.0f);
	}

	/// <summary>
	/// The pause menu object starts inactive; its list holds Resume then Quit, and each button's
	/// private nested PauseState value is parsed from its name by Make.EnumValue.
	/// </summary>
	static void BuildPauseMenu()
	{
		GameObject go = Root("MenuPause");
		GameObject menu = Make.Object("PauseMenu", go.transform, Vector3.zero, false);
		GameObject list = Make.Object("PauseList", menu.transform);
		GameObject resume = Make.Object("Resume", list.transform);
		Make.Add<MenuMainButtonPause>(resume, "_pauseState", Make.EnumValue(typeof(MenuMainButtonPause), "PauseState", "Resume"), "_soundPrompt", Make.Sound("prompt_resume", 1.0f));
		GameObject quit = Make.Object("Quit", list.transform);
		Make.Add<MenuMainButtonPause>(quit, "_pauseState", Make.EnumValue(typeof(MenuMainButtonPause), "PauseState", "Quit"), "_soundPrompt", Make.Sound("prompt_quit_to_main_menu", 1.5f));
		// Resume is selected first, and null is passed for _lastMenu.
		MenuListOn(list, resume, null, "pause");
		// _menuOffset is 1 unit straight ahead.
		Make.Add<MenuPause>(go, "_pauseMenu", menu, "_menuOffset", new Vector3(0, 0, 1.0f));
	}

	/// <summary>
	/// A menu list with its own canvas group and sounds, selecting first when nothing is.
	/// </summary>
	static MenuList MenuListOn(GameObject list, GameObject first, GameObject lastMenu, string name)
	{
		// Each list gets its own CanvasGroup and a name sound, e.g. "pause" becomes "menu_pause".
		// The confirm and cycle prompts are narrations, so each also carries a "_keyboard" clip
		// such as "prompt_press_confirm_keyboard".
		return Make.Add<MenuList>(list,
			"_firstSelectObject", first,
			"_lastMenu", lastMenu,
			"_canvasGroup", list.AddComponent<CanvasGroup>(),
			"_menuNameSound", Make.Sound("menu_" + name, 1.5f),
			"_confirmSound", Make.Narration("prompt_press_confirm", 1.5f),
			"_cycleSound", Make.Narration("prompt_use_up_down", 2.0f),
			"_clickSound", Make.Sound("menu_click", 0.2f));
	}

	#endregion

	#region Main menu

	/// <summary>
	/// Only the engagement canvas starts active; the main and jump canvases are created inactive.
	/// </summary>
	static void BuildMainMenu()
	{
		GameObject go = Make.Object("MenuMain");
		CanvasGroup engagement = Make.Object("EngagementCanvas", go.transform).AddComponent<CanvasGroup>();
		CanvasGroup main = Make.Object("MainCanvas", go.transform, Vector3.zero, false).AddComponent<CanvasGroup>();
		CanvasGroup jump = Make.Object("JumpCanvas", go.transform, Vector3.zero, false).AddComponent<CanvasGroup>();

		// The main list, its buttons siblings in order
		GameObject list = Make.Object("MainList", main.transform);
		GameObject newGame = Make.Object("NewGame", list.transform);
		GameObject continueGame = Make.Object("Continue", list.transform);
		GameObject difficulty = Make.Object("Difficulty", list.transform);
		GameObject controls = Make.Object("Controls", list.transform);
		GameObject levels = Make.Object("Levels", list.transform);
		GameObject quit = Make.Object("Quit", list.transform);

		// Submenus, off until chosen
		GameObject difficultyList = Make.Object("DifficultyList", main.transform, Vector3.zero, false);
		GameObject normal = Make.Object("Normal", difficultyList.transform);
		GameObject easy = Make.Object("Easy", difficultyList.transform);
		GameObject hard = Make.Object("Hard", difficultyList.transform);
		// Normal is selected first, and the main list is passed as _lastMenu; the controls list
		// below is wired the same way.
		MenuList difficultyMenu = MenuListOn(difficultyList, normal, list, "difficulty");
		Difficulty(normal, CombatManager.Difficulties.Normal, difficultyMenu);
		Difficulty(easy, CombatManager.Difficulties.Easy, difficultyMenu);
		Difficulty(hard, CombatManager.Difficulties.Hard, difficultyMenu);

		GameObject controlsList = Make.Object("ControlsList", main.transform, Vector3.zero, false);
		GameObject keyboard = Make.Object("Keyboard", controlsList.transform);
		GameObject controller = Make.Object("Controller", controlsList.transform);
		MenuList controlsMenu = MenuListOn(controlsList, keyboard, list, "controls");
		// The same MenuList is given to both buttons; they differ by _keyboardEngaged and their
		// prompts.
		Make.Add<MenuMainButtonConfirmKeyboard>(keyboard, "_keyboardEngaged", true, "_menuList", controlsMenu,
			"_soundPrompt", Make.Sound("prompt_keyboard", 1.0f), "_confirmSoundPrompt", Make.Sound("confirm_keyboard_set", 1.5f));
		Make.Add<MenuMainButtonConfirmKeyboard>(controller, "_keyboardEngaged", false, "_menuList", controlsMenu,
			"_soundPrompt", Make.Sound("prompt_controller", 1.0f), "_confirmSoundPrompt", Make.Sound("confirm_controller_set", 1.5f));

		// Both new game and continue play Adventure01 as transition music and are given the main
		// canvas.
		Make.Add<MenuMainButtonLoadNew>(newGame, "_startLevel", Level, "_transitionMusic", MusicTransitionList.Adventure01, "_canvas", main,
			"_soundPrompt", Make.Sound("prompt_new_game", 1.0f));
		Make.Add<MenuMainButtonLoadContinue>(continueGame, "_transitionMusic", MusicTransitionList.Adventure01, "_canvas", main,
			"_soundPrompt", Make.Sound("prompt_continue", 1.0f));
		// Difficulty and Controls swap lists inside the main canvas; Levels swaps whole canvas
		// objects, enabling the jump canvas and disabling the main one.
		Make.Add<MenuMainButtonDisableEnable>(difficulty, "_enable", difficultyList, "_disable", list,
			"_soundPrompt", Make.Sound("prompt_difficulty", 1.0f));
		Make.Add<MenuMainButtonDisableEnable>(controls, "_enable", controlsList, "_disable", list,
			"_soundPrompt", Make.Sound("prompt_controls", 1.0f));
		Make.Add<MenuMainButtonDisableEnable>(levels, "_enable", jump.gameObject, "_disable", main.gameObject,
			"_soundPrompt", Make.Sound("prompt_jump_to_level", 1.0f));
		Make.Add<MenuMainButtonQuit>(quit, "_soundPrompt", Make.Sound("prompt_quit", 1.0f));
		// The main list selects New Game first and has no _lastMenu.
		MenuListOn(list, newGame, null, "main");

		// The jump menu: a title, the headings, and one path menu a heading, named as the heading
		Make.Object("Title", jump.transform);
		// "Chapters" is used twice: a heading under Headings, and the path menu beside it, whose
		// children are named Level then MainMenu in the same order as _paths.
		GameObject headings = Make.Object("Headings", jump.transform, Vector3.zero, false);
		Make.Object("Chapters", headings.transform);
		GameObject chapters = Make.Object("Chapters", jump.transform, Vector3.zero, false);
		Make.Object(Level, chapters.transform);
		Make.Object(MainMenu, chapters.transform);
		Make.Add<MenuJump>(jump.gameObject, "_paths", new string[] { Level, MainMenu });

		// Engagement is by the right trigger or the Return key.
		Make.Add<MenuMain>(go,
			"_engagementCanvas", engagement,
			"_mainCanvas", main,
			"_jumpCanvas", jump,
			"_openingSound", Make.Narration("opening_press_enter_to_begin", 3.0f),
			"_controllerEngage", InputGenericAxis.RightTrigger,
			"_keyEngage", KeyCode.Return);
	}

	/// <summary>
	/// Sound names come from the lowercased enum name, e.g. Hard gives "prompt_hard" and
	/// "confirm_difficulty_hard".
	/// </summary>
	static void Difficulty(GameObject button, CombatManager.Difficulties difficulty, MenuList menu)
	{
		string name = difficulty.ToString().ToLowerInvariant();
		Make.Add<MenuMainButtonConfirmDifficulty>(button, "_difficulty", difficulty, "_menuList", menu,
			"_soundPrompt", Make.Sound("prompt_" + name, 1.0f), "_confirmSoundPrompt", Make.Sound("confirm_difficulty_" + name, 1.5f));
	}

	#endregion

	#region Level

	static void BuildLevel()
	{
		// The spawn point sits at the origin on dirt, with its own reflection snapshot.
		Make.Add<PlayerSpawnPoint>(Make.Object("SpawnPoint"), "_locationType", LocationType.Dirt, "_reflectionSnapShot", Mixer<AudioMixerSnapshot>("Valley Reflections"));

		// The trader stands at (2, 0, 2); its object is the sound source for the greeting and the
		// parent of the shop.
		GameObject trader = Make.Object("Trader", null, new Vector3(2, 0, 2));

		// Later parts of the story, off until the story reaches them
		GameObject crossroads = Make.Object("Crossroads", null, Vector3.zero, false);
		GameObject shop = Make.Object("Shop", trader.transform, Vector3.zero, false);
		GameObject confirm = Make.Object("SetOut", null, Vector3.zero, false);
		GameObject road = Make.Object("Road", null, Vector3.zero, false);

		// The story opens, or after a death the premonition leads back to the road
		GameObject opening = Make.Object("Opening", null, Vector3.zero, false);
		GameObject premonition = Make.Object("Premonition", null, Vector3.zero, false);
		GameObject story = Make.Object("Story");
		// The story root runs a disabled EventPremonition that chooses between the inactive
		// Opening and Premonition objects.
		Make.Add<EventManager>(story);
		Make.AddDisabled<EventPremonition>(story, "_playGameObject", opening, "_replayGameObject", premonition);

		// Narration, then coin, then the crossroads
		Make.Add<EventManager>(opening);
		// The greeting follows 0.5 s after the narration and plays from the trader. The opening
		// then gives 15 coin and enables the crossroads.
		Make.AddDisabled<EventAudioSequencer>(opening, "description", "Opening narration", "size", new Sequence[]
		{
			Step(Make.Narration("narrator_the_vale_at_dawn", 4.0f), 0),
			Step(Make.Sound("trader_greeting", 3.0f), 0.5f, trader),
		});
		Make.AddDisabled<EventGiveCoin>(opening, "_coin", 15);
		Make.AddDisabled<EventEnableDisableObjects>(opening, "_objects", new GameObject[] { crossroads });

		Make.Add<EventManager>(premonition);
		Make.AddDisabled<EventAudioSequencer>(premonition, "size", new Sequence[] { Step(Make.Narration("narrator_a_premonition_of_the_ambush", 3.0f), 0) });
		Make.AddDisabled<EventEnableDisableObjects>(premonition, "_objects", new GameObject[] { road });

		// The crossroads: visit the trader, or set out
		Make.Add<EventManager>(crossroads);
		// Choices are built as an array of EventChoice's nested Choice type. Trading enables the
		// shop, records MetTrader as primaryPlayed and has a shorter line for repeats; setting out
		// enables the confirmation with neither flag nor second line.
		Make.AddDisabled<EventChoice>(crossroads,
			"_introDialogue", Make.Line(Make.Sound("trader_what_will_it_be", 2.5f)),
			"_choices", Make.Values(typeof(EventChoice), "Choice",
				Choice(Make.Sound("choice_trade_with_the_trader", 2.0f), shop, MetTrader, Make.Sound("choice_trade_again", 1.5f)),
				Choice(Make.Sound("choice_set_out_on_the_road", 2.0f), confirm, null, null)),
			"_prompt", Make.Value(typeof(EventChoice), "ChoiceDialogue", "soundEvent", Make.Narration("prompt_choose_with_confirm", 1.5f), "soundOverride", Player.eSoundSources.FrontCenter),
			"_endOfListSoundEvent", Make.Sound("end_of_list", 0.3f),
			"_selectSoundEvent", Make.Sound("select", 0.3f),
			"_cancelFadeTime", 0.2f);

		// Setting out asks to be sure
		Make.Add<EventManager>(confirm);
		// Confirming enables the road; cancelling re-enables the crossroads.
		Make.AddDisabled<EventConfirmation>(confirm, "_confirmObject", road, "_cancelObject", crossroads,
			"_introDialogue", Make.Line(Make.Narration("confirm_leave_the_trader_behind", 2.5f)));

		// The shop: two items, then back to the crossroads
		Make.Add<EventManager>(shop);
		// The items are the second entries of Swords and Shields, with _cost 10 and 25, against
		// the 15 coin the opening gives.
		Make.AddDisabled<EventShop>(shop,
			"_items", Make.Values(typeof(EventShop), "Item", Item(Swords[1], "sword"), Item(Shields[1], "shield")),
			"_considerPrompt", Make.Line(Make.Narration("shop_buy_it", 1.5f)),
			"_purchasePrompt", Make.Line(Make.Narration("shop_confirm_purchase", 1.5f)),
			"_noMoneyPrompt", Make.Line(Make.Sound("trader_not_enough_coin", 2.0f)),
			"_cyclePrompt", Make.Line(Make.Narration("shop_browse_with_up_down", 2.0f)),
			"_endOfListSound", Make.Sound("end_of_list", 0.3f),
			"_selectSound", Make.Sound("select", 0.3f),
			"_purchasedSound", Make.Line(Make.Sound("coins_counted", 1.0f)));
		// Leaving the shop re-enables the crossroads, so the choice can be made again.
		Make.AddDisabled<EventEnableDisableObjects>(shop, "_objects", new GameObject[] { crossroads });

		// The road: walk to the zone, meet the squad, win, go home
		GameObject zoneGo = Make.Object("Ambush", null, new Vector3(0, 0, 8));
		// The ambush zone is 8 units north of the origin, a trigger of radius 2 that starts
		// disabled; the squad stands 6 units beyond it.
		Zone zone = Make.Add<Zone>(zoneGo, "_collider", Make.Collider(zoneGo, 2.0f, true, false));
		Squad squad = BuildSquad(new Vector3(0, 0, 14));

		Make.Add<EventManager>(road);
		// The road's events, added disabled in this order: hand control to locomotion, narrate,
		// wait for the zone, wait for the squad, narrate, then load the main menu with Victory
		// music.
		Make.AddDisabled<EventSwitchPlayerControls>(road, "_controlType", ControlType.Locomotion);
		Make.AddDisabled<EventAudioSequencer>(road, "size", new Sequence[] { Step(Make.Narration("narrator_walk_north_with_w", 3.0f), 0) });
		Make.AddDisabled<EventTriggerCheck>(road, "_zoneToCheck", zone);
		Make.AddDisabled<EventSquadComplete>(road, "_squad", squad);
		Make.AddDisabled<EventAudioSequencer>(road, "size", new Sequence[] { Step(Make.Narration("narrator_the_road_is_clear", 3.0f), 0.5f) });
		Make.AddDisabled<EventSceneEnd>(road, "newSceneToLoad", MainMenu, "_transitionMusic", MusicTransitionList.Victory);
	}

	/// <summary>
	/// Unity's object test is false for null, so a step with no source plays at the player's
	/// FrontCenter, and a step with one uses the Controller override.
	/// </summary>
	static Sequence Step(SoundEvent se, float delay, GameObject source = null)
	{
		Sequence step = new Sequence();
		step.soundEvent = se;
		step.delayBeforeCurrent = delay;
		step.sourceOfEvent = source;
		step.sourceOverride = source ? Player.eSoundSources.Controller : Player.eSoundSources.FrontCenter;
		return step;
	}

	static object Choice(SoundEvent line, GameObject enable, StoryFlag played, SoundEvent secondLine)
	{
		// A null secondLine still yields a ChoiceDialogue value, only with a null soundEvent.
		return Make.Value(typeof(EventChoice), "Choice",
			"dialogues", Make.Values(typeof(EventChoice), "ChoiceDialogue", Dialogue(line)),
			"secondaryDialogue", Dialogue(secondLine),
			"declineDialogue", Dialogue(Make.Sound("trader_take_your_time", 1.5f)),
			"enableObject", enable,
			"primaryPlayed", played);
	}

	static object Dialogue(SoundEvent se)
	{
		return Make.Value(typeof(EventChoice), "ChoiceDialogue", "soundEvent", se, "soundOverride", Player.eSoundSources.FrontCenter);
	}

	/// <summary>
	/// Every sound name comes from the item name, e.g. "sword" gives "trader_about_the_sword",
	/// "trader_the_sword_again", "trader_sword_costs", "trader_enjoy_the_sword" and "sword_shown".
	/// </summary>
	static object Item(ItemStats item, string name)
	{
		return Make.Value(typeof(EventShop), "Item",
			"item", item,
			"primaryDialogues", new DialogueLine[] { Make.Line(Make.Sound("trader_about_the_" + name, 2.5f)) },
			"secondaryDialogue", Make.Line(Make.Sound("trader_the_" + name + "_again", 1.5f)),
			"considerPurchase", Make.Line(Make.Sound("trader_" + name + "_costs", 2.0f)),
			"purchased", Make.Line(Make.Sound("trader_enjoy_the_" + name, 1.5f)),
			"itemSound", Make.Line(Make.Sound(name + "_shown", 1.0f)));
	}

	static Squad BuildSquad(Vector3 position)
	{
		GameObject go = Make.Object("Squad", null, position);
		// The Squad component is added first because each soldier takes it as _squad; only once
		// the soldiers exist are the squad's own fields set.
		Squad squad = go.AddComponent<Squad>();
		// Soldiers stand 1.5 units either side of the squad, taking the Center and Right melee
		// regions.
		EnemySoldier[] soldiers = new EnemySoldier[]
		{
			Soldier("Soldier A", go.transform, new Vector3(-1.5f, 0, 0), squad, CombatManager.eSlot.Center),
			Soldier("Soldier B", go.transform, new Vector3(1.5f, 0, 0), squad, CombatManager.eSlot.Right),
		};
		Make.Set(squad, "_squadMembers", soldiers, "_activeOnAware", new GameObject[0], "_playerForceCombatRadius", 6.0f);
		return squad;
	}

	static EnemySoldier Soldier(string name, Transform parent, Vector3 position, Squad squad, CombatManager.eSlot region)
	{
		GameObject go = Make.Object(name, parent, position);
		// LookRotation(Vector3.back) turns the soldier toward −z, back toward the spawn point at
		// the origin.
		go.transform.rotation = Quaternion.LookRotation(Vector3.back);
		Make.Collider(go, 0.6f, false).center = new Vector3(0, 1, 0);

		// The block collider stands before the body, so a blocked swing never reaches it
		GameObject block = Make.Object("Block", go.transform);
		// An enabled trigger of radius 0.9 around a solid body collider of radius 0.6, both raised
		// 1 unit.
		Make.Collider(block, 0.9f).center = new Vector3(0, 1, 0);

		Transform rig = Make.Object("WeaponRig", go.transform).transform;
		GameObject weaponGo = Make.Object("Weapon", rig, new Vector3(0, 1.2f, 0.3f));
		// The weapon collider is a disabled trigger of radius 0.25.
		WeaponMeleeEnemy weapon = Make.Add<WeaponMeleeEnemy>(weaponGo, "_rigTransform", rig, "_collider", Make.Collider(weaponGo, 0.25f, true, false), "_mesh", weaponGo.AddComponent<Renderer>());

		// Sound sources are GameObjects made inline. The voice set name comes from the soldier's
		// name, e.g. "Soldier A" gives "soldier_a_voice". _comboPatterns holds one pattern with
		// two attack delays of 0.6 s.
		EnemySoldier soldier = Make.Add<EnemySoldier>(go,
			"_awareNearRadius", 4.0f,
			"_awareFarRadius", 8.0f,
			"_stepDistance", new float[] { 0.8f, 1.2f, 0.6f, 0.0f },
			"_movementSet", Movement,
			"soundSourceFeet", Make.Object("Feet", go.transform),
			"soundSourceBody", Make.Object("Body", go.transform, new Vector3(0, 1.2f, 0)),
			"soundSourceHead", Make.Object("Head", go.transform, new Vector3(0, 1.7f, 0)),
			"armourSet", Armour("soldier_armour", 0),
			"_weaponStats", Make.Asset<WeaponMeleeStatsEnemy>("soldier_sword", "baseDamage", 1, "swingDuration", 0.8f, "weaponType", WeaponMeleeStats.WeaponType.LightBlade),
			"_weaponRangedStats", EnemyBow,
			"_enemyWeapon", weapon,
			"_startingHitPoints", 3,
			"_startingBehaviour", BaseEnemy.eBehaviour.Unaware,
			"_meleeRegion", region,
			"_squad", squad,
			"voiceSets", new VoiceSet[] { Make.Asset<VoiceSet>(name.Replace(' ', '_').ToLowerInvariant() + "_voice") },
			"_comboPatterns", Make.Values(typeof(BaseEnemy), "comboTimes", Make.Value(typeof(BaseEnemy), "comboTimes", "_attackDelays", new float[] { 0.6f, 0.6f })),
			"_enemyBlockChance", 0.3f);
		// The block is wired to its soldier only after the soldier exists.
		Make.Add<EnemyBlock>(block, "_enemy", soldier);
		return soldier;
	}

	#endregion
}
