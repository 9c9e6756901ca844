/*
 * Builds the lobby and game scenes in code and registers each one with Engine under its scene
 * name, so a load runs BuildLobby or BuildGame. Builders create plain objects through Go, which
 * parents without moving anything, and UI objects through Ui, which adds a RectTransform first.
 * Btn, Img, Audio and Sprite then fill in what the inspector would. Fields are wired directly or
 * through Set while Engine is still building, so every reference is in place before any Awake or
 * OnEnable runs. BuildShared makes the objects both scenes hold. Templates such as the lobby card,
 * card, map cell and star effect are marked with Engine.Prefab and are only copied.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as their scene files would hold them (../shared/scenes.md):
/// every object, component and inspector field first; the engine then runs Awake for all.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These strings are the keys in Engine.scenes, so a load must use exactly them, space
	/// included.
	/// </summary>
	public const string Lobby = "LobbyScene Android";
	public const string Game = "GameScene Android";

	/// <summary>Registers both scenes and sets the project's layer names.</summary>
	public static void Register()
	{
		// Layers 8 to 10 are named so LayerMask.NameToLayer can find them. This has to run before
		// any script asks for these names, or NameToLayer gives -1.
		LayerMask.layerNames[8] = "Middle";
		LayerMask.layerNames[9] = "Left";
		LayerMask.layerNames[10] = "Right";
		// Each scene is stored as its build method, not built now. Engine.Load runs it later,
		// after destroying the objects not kept on load.
		Engine.scenes[Lobby] = BuildLobby;
		Engine.scenes[Game] = BuildGame;
	}

	// ---- building blocks ----

	static GameObject Go(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		// Passing false keeps the local position, rotation and scale, so values set after creation
		// are local to the parent. A null parent leaves the object at the root.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject Ui(string name, Transform parent, params Type[] types)
	{
		// RectTransform goes in front of the other types so the object gets a RectTransform as its
		// transform. Engine.CopyTree passes the same list when it copies a UI object.
		return Go(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
	}

	static T Ui<T>(string name, Transform parent) where T : Component
	{
		// The object holds only T besides its RectTransform, and the one T on it is returned.
		return (T)Ui(name, parent, typeof(T)).GetComponent(typeof(T));
	}

	static Button Btn(string name, Transform parent, UnityAction onClick = null)
	{
		var button = Ui<Button>(name, parent);
		// Without onClick the button gets no listener here; such buttons are only stored on their
		// panels.
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	static Image Img(string name, Transform parent, string sprite = null)
	{
		var image = Ui<Image>(name, parent);
		// Each call makes a new Sprite, so the same name used twice gives two distinct objects
		// that share only the name.
		if (sprite != null) image.sprite = Sprite(sprite);
		return image;
	}

	static GameObject Hidden(GameObject go)
	{
		// At load, Engine's Wake skips components on inactive objects, so anything under a hidden
		// object gets no Awake until it is activated.
		go.SetActive(false);
		return go;
	}

	static Sprite Sprite(string name) { return new Sprite { name = name }; }
	/// <summary>
	/// Calls make for 0 to count - 1, in order and at once. For example, Many(3, ...) creates the
	/// objects for 0, 1 and 2, which is also their sibling order under a shared parent.
	/// </summary>
	static T[] Many<T>(int count, Func<int, T> make) { return Enumerable.Range(0, count).Select(make).ToArray(); }

	/// <summary>A field as the inspector sets it, private [SerializeField] ones too.</summary>
	static void Set(object target, string field, object value)
	{
		// GetField without FlattenHierarchy finds public fields at any level but private ones only
		// on the runtime type itself. A name it cannot find gives null, and SetValue then throws
		// NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static AudioSource Audio(GameObject go, string clip)
	{
		var source = go.AddComponent<AudioSource>();
		// A null clip leaves the source without one; the game manager's two sources are built that
		// way.
		if (clip != null) source.clip = new AudioClip { name = clip };
		return source;
	}

	/// <summary>GameData, GameRes, SocialManager, FaceBookManager: in both scenes.</summary>
	static SocialManager BuildShared()
	{
		Go("GameData", null, typeof(GameData));
		var res = Go("GameRes", null, typeof(GameRes)).GetComponent<GameRes>();
		// GetFields() returns only public fields, so each public AudioClip field of GameRes gets a
		// clip named after the field itself, while non-public clip fields stay unset.
		foreach (FieldInfo f in typeof(GameRes).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(res, new AudioClip { name = f.Name });
		Color[] colors = { Color.white, Color.red, Color.yellow, Color.green };
		// Reward i gets tag (ColorTag)(i - 1) and colors[i]. So i = 0 gives the tag with value -1
		// and white, and i = 3 gives value 2 and green. Tags 0 to 2 are the ones the three board
		// bars use.
		Set(res, "_rewardAssets", Many(4, i =>
		{
			var reward = ScriptableObject.CreateInstance<RewardAsset>();
			reward.name = "reward_" + (ColorTag)(i - 1);
			reward.colorTag = (ColorTag)(i - 1);
			reward.color = colors[i];
			return reward;
		}));
		Go("FaceBookManager", null, typeof(FaceBookManager));
		// Only the SocialManager is returned, for the lobby's GameCenter button; BuildGame ignores
		// it.
		return Go("SocialManager", null, typeof(SocialManager)).GetComponent<SocialManager>();
	}

	// ---- LobbyScene Android ----

	static void BuildLobby()
	{
		SocialManager social = BuildShared();
		var lobby = Go("UILobbyManager", null, typeof(UILobbyManager)).GetComponent<UILobbyManager>();
		lobby.bgAudio = Audio(lobby.gameObject, "lobbyMusic");
		var canvas = Go("Lobby Canvas", null, typeof(RectTransform), typeof(Canvas));
		lobby.canvas = new[] { canvas.GetComponent<Canvas>() };
		Transform root = canvas.transform;

		// Creation order under the canvas is sibling order: settings, shop, base panel, then
		// coins.
		var setting = Ui<Panel_Setting>("Panel_Setting", root);
		var shop = Ui<Panel_Shop>("Panel_Shop", root);
		lobby.panel_shop = shop;

		var panel = Ui<Panel_Base>("Panel_Base", root);
		Transform p = panel.transform;
		panel.prefab_lobbyCard = LobbyCardPrefab();
		panel.movingParts = new RectTransform[2];
		panel.scrollRects = new ScrollRect[2];
		for (int i = 0; i < 2; i++)
		{
			var scroll = Ui("Scroll" + i, p, typeof(ScrollRect), typeof(VRScrollView)).GetComponent<ScrollRect>();
			// The strip is both the ScrollRect's content and the panel's moving part, so both act
			// on the same RectTransform. The strip for i = 1 has x scale -1, which mirrors it left
			// to right.
			var strip = (RectTransform)Ui("Strip" + i, scroll.transform, typeof(ToggleGroup)).transform;
			strip.sizeDelta = new Vector2(3000, 300);
			if (i == 1) strip.localScale = new Vector3(-1, 1, 1);
			scroll.content = strip;
			panel.movingParts[i] = strip;
			panel.scrollRects[i] = scroll;
		}
		panel.btn_play = Btn("Play", p);
		panel.btn_noads = Btn("NoAds", p);
		panel.btn_gameCenter = Btn("GameCenter", p, social.OnClick_GamgCenter);
		panel.btn_shop = Btn("Shop", p, lobby.OnClickBtn_Shop);
		// The Settings button is stored on no panel; its only link is this listener to
		// setting.Open.
		Btn("Settings", p, setting.Open);
		panel.toggle_VR = Ui<Toggle>("VR", p);
		panel.toggle_VR.onValueChanged.AddListener(panel.OnClickToggle_VR);
		panel.totalStars = Ui<Text>("TotalStars", p);
		panel.endlessScore = Ui<Text>("EndlessScore", p);

		setting.tgl_music = Ui<Toggle>("Music", setting.transform);
		setting.btn_RestorePurchases = Btn("RestorePurchases", setting.transform);
		// No field keeps this Close button; it acts only through its ButtonClose component.
		Ui("Close", setting.transform, typeof(Button), typeof(ButtonClose));
		shop.btns_buyCoins = Many(3, i => Btn("BuyCoins" + i, shop.transform));
		Ui("Close", shop.transform, typeof(Button), typeof(ButtonClose));

		var coins = Ui<SubPanel_Coins>("Coins", root);
		coins.text_coins = Ui<Text>("Count", coins.transform);
	}

	static GameObject LobbyCardPrefab()
	{
		// With a null parent the card is a root object. Engine.Prefab marks it so the frames skip
		// it and it serves only as a template to copy.
		var card = Ui("Level", null, typeof(LobbyCard), typeof(Toggle)).GetComponent<LobbyCard>();
		Transform t = card.transform;
		card.toggle = card.GetComponent<Toggle>();
		card.tex_level = Ui<Text>("Number", t);
		card.face = Img("Face", t);
		card.reflection = Img("Reflection", t);
		// The star sprites are ordered empty at index 0 and earned at index 1; Panel_Settle gets
		// the same order.
		card.sp_stars = new[] { Sprite("star_empty"), Sprite("star_earned") };
		card.starRoot = Ui("Stars", t);
		card.image_stars = Many(3, i => Img("Star", card.starRoot.transform));
		card.endlessRoot = Img("Endless", t, "endless").gameObject;
		return Engine.Prefab(card.gameObject);
	}

	// ---- GameScene Android ----

	static void BuildGame()
	{
		BuildShared();
		Go("AdsManager", null, typeof(AdsManager));
		var gm = Go("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
		gm.bgAudio = Audio(gm.gameObject, null);
		gm.effectAudio = Audio(gm.gameObject, null);
		Go("LevelData", null, typeof(LevelData));

		// The world: the map and the cards, at a small scale so that the roll is quick.
		Transform world = Go("World", null).transform;
		world.localScale = Vector3.one * 0.01f;
		var map = Go("MapManager", null, typeof(MapManager)).GetComponent<MapManager>();
		map.mapSpawnRoot = Go("Map", world).transform;
		// The map cell is built at the root and marked as a prefab. Its lock child is hidden, so
		// copies start with the lock off.
		var cell = Go("Cell", null, typeof(MapTrigger), typeof(BoxCollider));
		var cellLock = Hidden(Go("Lock", cell.transform, typeof(SpriteRenderer)));
		cellLock.GetComponent<SpriteRenderer>().sprite = Sprite("lock");
		cell.GetComponent<MapTrigger>().obj_lock = cellLock;
		map.mapTriggerPrefab = Engine.Prefab(cell);

		var broad = Go("BroadManager", null, typeof(BroadManager)).GetComponent<BroadManager>();
		broad.prefab_card = CardPrefab();
		// The hint is an ordinary scene object at the root, not a prefab, so it exists once and
		// outside World's scale.
		broad.obj_hint = Go("Hint", null, typeof(SpriteRenderer));
		broad.obj_hint.GetComponent<SpriteRenderer>().sprite = Sprite("hint");
		// Cards spawn under World and so inherit its 0.01 scale. flyTarget stays at the root, so
		// its position (0, 4, 0) is in unscaled world units.
		broad.cardSpawnRoot = Go("Cards", world).transform;
		broad.flyTarget = Go("FlyTarget", null).transform;
		broad.flyTarget.position = new Vector3(0, 4, 0);

		var round = Go("RoundManager", null, typeof(RoundManager)).GetComponent<RoundManager>();
		round.nodeRoot = RoundTree(round.transform);

		var ui = Go("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
		ui.cameraL = Go("CameraL", null, typeof(Camera), typeof(Animator)).GetComponent<Camera>();
		ui.cameraR = Go("CameraR", null, typeof(Camera), typeof(Animator)).GetComponent<Camera>();
		// Both cameras start at the same spot, 10 units back from the origin on z.
		ui.cameraL.transform.position = new Vector3(0, 0, -10);
		ui.cameraR.transform.position = new Vector3(0, 0, -10);
		var canvas = Go("Game Canvas", null, typeof(RectTransform), typeof(Canvas));
		// UIManager's canvas goes through Set, which reaches the field even when it is non-public;
		// the lobby manager's canvas is assigned directly.
		Set(ui, "canvas", new[] { canvas.GetComponent<Canvas>() });
		Transform root = canvas.transform;

		var hud = Ui<Panel_HUD>("Panel_HUD", root);
		hud.text_time = Ui<Text>("Time", hud.transform);
		hud.text_gainCoins = Ui<Text>("GainCoins", hud.transform);
		hud.btn_pause = Btn("Pause", hud.transform);

		BuildBoard(Ui<Panel_Board>("Panel_Board", root), broad.flyTarget);

		var tutorial = Ui<Panel_Tutorial>("Panel_Tutorial", root);
		// The Physics.Raycast here only hits BoxColliders, so each gaze target carries one, and
		// its size sets the area that counts as looked at.
		tutorial.image_base = Ui("TutorialBase", tutorial.transform, typeof(Image), typeof(BoxCollider), typeof(ButtonGaze));
		tutorial.image_base.GetComponent<BoxCollider>().size = new Vector3(6, 4, 1);
		tutorial.image_base.GetComponent<ButtonGaze>().onGaze.AddListener(tutorial.OnPointerGaze);
		// Three level-0 pages are created in order with sprites tutorial_0 to tutorial_2.
		tutorial.pages_level0 = Many(3, i => Img("Page" + i, tutorial.transform, "tutorial_" + i).gameObject);
		tutorial.page_level1 = Img("PageLevel2", tutorial.transform, "tutorial_level2").gameObject;

		var prepare = Ui<Panel_Prepare>("Panel_Prepare", root);
		prepare.levelDescribe = Ui<Text>("Level", prepare.transform);
		prepare.face = Img("Face", prepare.transform);
		prepare.banner = Img("Banner", prepare.transform);
		prepare.sp_banners = Many(3, i => Sprite("banner_" + i));
		ui.panel_prepare = prepare;

		var pause = Ui<Panel_Pause>("Panel_Pause", root);
		pause.btn_continue = Btn("Continue", pause.transform);
		pause.btn_quit = Btn("Quit", pause.transform);
		ui.panel_pause = pause;

		var settle = Ui<Panel_Settle>("Panel_Settle", root);
		Transform s = settle.transform;
		settle.text_level = Ui<Text>("Level", s);
		settle.sp_stars = new[] { Sprite("star_empty"), Sprite("star_earned") };
		Transform stars = Ui("Stars", s).transform;
		settle.image_stars = Many(3, i => Img("Star", stars));
		settle.face = Img("Face", s);
		settle.text_time = Ui<Text>("Time", s);
		settle.text_gainCoins = Ui<Text>("GainCoins", s);
		settle.btn_share = Btn("Share", s);
		settle.btn_next = Btn("Next", s);
		settle.countDownBar = Img("CountDown", s, "bar");
		ui.panel_settle = settle;

		var over = Ui<Panel_GameOver>("Panel_GameOver", root);
		Transform o = over.transform;
		over.scoreRoot = Ui("ScoreRoot", o);
		over.score = Ui<Text>("Score", over.scoreRoot.transform);
		over.text_time = Ui<Text>("Time", o);
		over.text_resurrectCost = Ui<Text>("ReviveCost", o);
		over.countDownBar = Img("CountDown", o, "bar");
		over.btn_quit = Btn("Quit", o);
		over.btn_resurrect = Btn("Revive", o);
		over.btn_share = Btn("Share", o);
		ui.panel_gameOver = over;

		var shop = Ui<Panel_Shop>("Panel_Shop", root);
		// Unlike the lobby's shop, this one gets no Close button.
		shop.btns_buyCoins = Many(3, i => Btn("BuyCoins" + i, shop.transform));
		ui.panel_shop = shop;

		var prepareVR = Ui<Panel_PrepareVR>("Panel_PrepareVR", root);
		prepareVR.gaze_btn = Ui("GazePlay", prepareVR.transform, typeof(Image), typeof(BoxCollider), typeof(ButtonGaze));
		// The collider is centred on the button, so in the panel's units it spans x from -1.5 to
		// 1.5 and y from -2.5 to -1.5.
		prepareVR.gaze_btn.transform.localPosition = new Vector3(0, -2, 0);
		prepareVR.gaze_btn.GetComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		prepareVR.gaze_btn.GetComponent<ButtonGaze>().onGaze.AddListener(prepareVR.PlayGame);
		ui.panel_prepareVR = prepareVR;

		var slider = Ui<Panel_TopSlider>("Panel_TopSlider", root);
		slider.slider = Ui<Slider>("Slider", slider.transform);
		// The slider panel holds the same two camera transforms that UIManager holds as cameraL
		// and cameraR.
		slider.cL = ui.cameraL.transform;
		slider.cR = ui.cameraR.transform;
		ui.panel_topSlider = slider;

		// The gyro control panel gets no fields set here.
		Ui<Panel_GyroCtrl>("Panel_GyroCtrl", root);

		// The background is a UI object at the root, outside the canvas.
		var background = Ui("Background", null, typeof(Image), typeof(ChangeColor));
		background.GetComponent<Image>().color = new Color(0.4f, 0.6f, 0.9f);
		background.GetComponent<ChangeColor>().grayColor = Color.gray;

		BuildEffects();
		BuildPointer();
	}

	static GameObject CardPrefab()
	{
		var card = Go("Card", null, typeof(Card), typeof(Animator)).GetComponent<Card>();
		Transform t = card.transform;
		// anim_Icon is the Card's own Animator, not one of the icons' animators.
		card.anim_Icon = card.GetComponent<Animator>();
		card.icon_reward = Go("Reward", t, typeof(Icon), typeof(SpriteRenderer), typeof(Animator)).GetComponent<Icon>();
		// icon_displays keeps the order of the names: Base at 0, Left at 1, Right at 2.
		card.icon_displays = new[] { "Base", "Left", "Right" }.Select(n => Go(n, t, typeof(Icon), typeof(SpriteRenderer), typeof(Animator)).GetComponent<Icon>()).ToArray();
		card.text_power = Ui<Text>("Power", t);
		card.spin = Sprite("spin");
		card.effect_flash = Go("Flash", t, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		card.iconMiss = Hidden(Go("Miss", t, typeof(SpriteRenderer)));
		card.iconMiss.GetComponent<SpriteRenderer>().sprite = Sprite("miss");
		return Engine.Prefab(card.gameObject);
	}

	/// <summary>The round tree of scenes.md: composites find their children among their child objects.</summary>
	static Transform RoundTree(Transform parent)
	{
		Transform round = Go("RoundTree", parent, typeof(Parallel_Round)).transform;
		Transform pick = Go("PickCard", round, typeof(Selector_Round)).transform;
		// Each Sequence shares its object with its Condition component. Children follow creation
		// order, so GoalPick comes before WrongPick, and AchievedGoal before AddColor.
		Transform goal = Go("GoalPick", pick, typeof(Sequence_Round), typeof(Condition_Co_is_Goal)).transform;
		Go("AchievedGoal", goal, typeof(Node_Add_AchievedGoal));
		Go("AddColor", goal, typeof(Node_AddColor));
		var wrong = Go("WrongPick", pick, typeof(Sequence_Round), typeof(Condition_Co_is_Type));
		// Only this condition is configured; Condition_Co_is_Goal keeps its defaults.
		wrong.GetComponent<Condition_Co_is_Type>().cardType = CardType.Wrong;
		Go("MissingGoal", wrong.transform, typeof(Node_Add_MissingGoal));
		// AfterPick holds WinLevel, NoneAchieved and ResetCards in that order, and NoneAchieved's
		// only child is ContinueSelect.
		Transform next = Go("AfterPick", round, typeof(Selector_Round)).transform;
		Go("WinLevel", next, typeof(Node_Win));
		Transform carry = Go("NoneAchieved", next, typeof(Sequence_Round), typeof(Condition_AchieveNone)).transform;
		Go("ContinueSelect", carry, typeof(Node_Continue_Sellect));
		Go("ResetCards", next, typeof(Node_reset_cards));
		return round;
	}

	static void BuildBoard(Panel_Board board, Transform flyTarget)
	{
		Transform b = board.transform;
		// Bars 0 to 2 take sprites named after ColorTag values 0 to 2, the tags that BuildShared
		// gives to rewards 1 to 3.
		board.bars = Many(3, i => Img("Bar" + i, b, "bar_" + (ColorTag)i));
		foreach (Image bar in board.bars)
		{
			bar.rectTransform.sizeDelta = new Vector2(40, 400);
			// offsetMin is applied after sizeDelta, so it moves the lower-left corner of a rect
			// that is already sized. Swapping the two lines gives a different rect.
			bar.rectTransform.offsetMin = new Vector2(0, -200);
		}
		board.clawTrans = Many(3, i => Img("Claw" + i, b, "claw").transform);
		board.warningSigns = Many(3, i => Img("Warning" + i, b, "warning").gameObject);
		board.enemyParts = Many(3, i => Img("Enemy" + i, b).gameObject);
		// There is one enemy sprite per level, named enemy_0 up to enemy_(levelCount - 1).
		board.sp_enemys = Many(GameData.levelCount, i => Sprite("enemy_" + i));
		board.goalColors = new[] { Color.white, Color.yellow };
		board.cloudsRoot = Img("Clouds", b, "clouds").gameObject;
		board.fire = Img("Fire", b, "fire").gameObject;
		board.obj_infinity = Img("Infinity", b, "infinity").gameObject;
		board.obj_speedUp = Img("SpeedUp", b, "speed_up").gameObject;
		board.effect_explode = Img("Explode", b, "explode").gameObject;
		board.text_goal = Ui<Text>("Goal", b);
		// The Outline sits on the goal text's own object.
		board.outline = board.text_goal.gameObject.AddComponent<Outline>();
	}

	static void BuildEffects()
	{
		var stars = Go("StarEffect", null, typeof(ParticleSystem));
		Go("Sparks", stars.transform, typeof(ParticleSystem));
		// The star effect is kept as a prefab, and this one object is handed to all four effect
		// controllers.
		Engine.Prefab(stars);
		for (int i = 0; i < 4; i++)
		{
			var effect = Go("AchieveEffect", null, typeof(AchieveEffectCtrl)).GetComponent<AchieveEffectCtrl>();
			effect.particlePerfab = stars;
			effect.spawnPoints = Many(6, j => Go("Point" + j, effect.transform).transform);
			// Both curves go from value 0 at time 0 to value 1 at time 1.
			effect.curveH = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			effect.curveV = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		}
	}

	/// <summary>The VR pointer stands 10 in front of the board, looking at it along +z.</summary>
	static void BuildPointer()
	{
		var board = Go("BoardPlane", null, typeof(BoxCollider2D));
		board.GetComponent<BoxCollider2D>().size = new Vector2(8, 8);
		var pointer = Go("Pointer", null, typeof(SwitchMode), typeof(GyroMover), typeof(GyroPointer));
		var marker = Go("Marker", pointer.transform, typeof(SpriteRenderer));
		marker.GetComponent<SpriteRenderer>().sprite = Sprite("marker");
		// The position is set after the marker child is added; the child keeps its local offset
		// and moves with the pointer.
		pointer.transform.localPosition = new Vector3(0, 0, -10);
		pointer.GetComponent<SwitchMode>().isShowInVR = true;
		// The 8 by 8 plane covers -4 to 4 on x and y at the origin, 10 units in front of the
		// pointer.
		pointer.GetComponent<GyroMover>().plane = board.GetComponent<BoxCollider2D>();
		var gaze = pointer.GetComponent<GyroPointer>();
		gaze.marker = marker.transform;
		// Img adds a RectTransform, so this UI image sits under the sprite marker;
		// image_markerGreen and obj both refer into the marker.
		gaze.image_markerGreen = Img("MarkerFill", marker.transform, "marker_green");
		gaze.obj = marker;
	}
}
