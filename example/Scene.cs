/*
 * Builds the game's scene in code, setting each component's public fields by hand, then replays
 * text commands against it as engine frames. The constructor resets the engine and creates the
 * objects in a fixed order: floor, both grounds, both bases, the wiper, the ship, and the
 * GameManager with its TouchControls and piece prefab. It then builds the UI and runs one frame so
 * every live script gets its Start. Run turns each command into one or more frames of FrameTime
 * each. Show and Status read the resulting state back as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the game's scene in code, then runs the commands of the example
/// (touches, button presses, waits) as frames.
/// </summary>
public class Scene {

	/// <summary>
	/// Every frame advances sixty steps per second, so "wait 1" runs about 60 frames; float
	/// rounding in the loop counter can add one more.
	/// </summary>
	public const float FrameTime = 1 / 60f;

	public GameManager game;
	public UIManager ui;
	public WeakpointBehaviour base1;
	public WeakpointBehaviour base2;
	public BattleshipBehaviour ship;

	/// <summary>
	/// Engine.Reset comes first, so a second Scene starts from an empty world with default time
	/// scale, settings and input.
	/// </summary>
	public Scene () {
		Engine.Reset();
		var floor = Make("floor", null, new Vector3(0, -1, 0));
		floor.AddComponent<Renderer>();
		floor.AddComponent<TextureAnimation>();
		for (int player = 1; player <= 2; player++) {
			// Player 1's ground centres on z = -12 and player 2's on z = 12. With a depth of 24,
			// each trigger box covers one half of the board, from -24 to 0 and from 0 to 24.
			var ground = Make("ground" + player, null, new Vector3(0, -0.5f, player == 1 ? -12 : 12));
			ground.tag = "grnd" + player;
			ground.layer = 8;
			Box(ground, new Vector3(30, 1, 24), true);
		}
		base1 = Base(1, -20);
		base2 = Base(2, 20);

		// The wiper starts hidden; GameManager.GameEnd activates it only when a match is won.
		var wiperObj = Make("wiper", null, Vector3.zero, false);
		Box(wiperObj, new Vector3(40, 4, 2), true);
		var wiper = wiperObj.AddComponent<Wiper>();
		wiper.annihilateTarget1 = Make("annihilateTarget1", null, new Vector3(0, 0, -30));
		wiper.annihilateTarget2 = Make("annihilateTarget2", null, new Vector3(0, 0, 30));

		// The ship starts at z = -10 and its target is z = -2. BattleshipBehaviour moves it by as
		// much as the finger comes nearer z = 0, so 8 units of finger travel bring it in.
		var shipObj = Make("ship", null, new Vector3(14, 0.5f, -10));
		shipObj.tag = "ship";
		shipObj.layer = 8;
		Box(shipObj, new Vector3(2, 1, 2), false);
		ship = shipObj.AddComponent<BattleshipBehaviour>();
		ship.targetPos = new Vector3(14, 0.5f, -2);
		// The model is made inactive and only activated once its fields are set. AddComponent on
		// an active object sends OnEnable at once, so the script would otherwise see its defaults.
		var model = Make("shipModel", shipObj, shipObj.transform.position, false);
		var bob = model.AddComponent<ShakeObjectLocal>();
		bob.shake = true; bob.speed = 10; bob.range = 0.3f; bob.onAxis = 2; bob.autoStop = true; bob.stopAfterTime = 2;
		model.SetActive(true);

		var gameObj = Make("GameManager", null, Vector3.zero);
		gameObj.AddComponent<AudioSource>();
		game = gameObj.AddComponent<GameManager>();
		game.weakPoint1 = base1.gameObject;
		game.weakPoint2 = base2.gameObject;
		game.wiper = wiperObj;
		var touch = gameObj.AddComponent<TouchControls>();
		// Touch play stays off until the UI turns it on; while it is off, GameManager.Update does
		// not count round time.
		touch.enabled = false;
		touch.placeSound = new AudioClip("place");
		touch.noPlaceSound = new AudioClip("noPlace");
		touch.placeableObject = Piece();

		ui = Ui();
		// One frame here runs Start on every live script before the first command.
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Position is assigned after parenting, so it is taken as a world position, as the callers
	/// pass.
	/// </summary>
	private static GameObject Make (string name, GameObject parent, Vector3 position, bool active = true) {
		var go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	private static Collider Box (GameObject go, Vector3 size, bool trigger) {
		var box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The holder and the base share the same z, and the base sits at y 0.5. The holder's
	/// ShakeObject starts disabled, so the base only shakes once something enables it.
	/// </summary>
	private static WeakpointBehaviour Base (int player, float z) {
		var holder = Make("holder" + player, null, new Vector3(0, 0, z));
		holder.AddComponent<Animation>();
		var shake = holder.AddComponent<ShakeObject>();
		shake.enabled = false;
		shake.shake = true; shake.speed = 20; shake.range = 0.5f; shake.onAxis = 1; shake.autoStop = true; shake.stopAfterTime = 0.5f;

		var go = Make("base" + player, holder, new Vector3(0, 0.5f, z));
		go.tag = "weak";
		go.layer = 8;
		Box(go, new Vector3(6, 2, 2), false);
		go.AddComponent<AudioSource>();
		// Giving the rim colour a full alpha is what makes Show print a "rim" part for the base.
		go.AddComponent<Renderer>().material.SetColor("_RimColor", Color.white);
		go.renderer.material.SetFloat("_RimPower", 2);
		var wp = go.AddComponent<WeakpointBehaviour>();
		wp.crystals = Row("crystal" + player, go, z, 1.5f, true);
		// Five energy indicators per base; ResetRound sets each player's energy to this array's
		// length, so a round starts at 5.
		wp.energy = Row("energy" + player, go, z, -1, false);
		wp.lightSource = Make("light" + player, go, new Vector3(0, 3, z));
		wp.lightSource.AddComponent<Light>();
		wp.fireParticle = Make("fire" + player, go, new Vector3(0, 2, z), false);
		wp.finalFireParticles = Make("finalFire" + player, go, new Vector3(0, 2, z), false);
		wp.animCrystalContainer = Make("crystalFx" + player, go, new Vector3(0, 2, z));
		// The crystal-loss effect starts hidden inside a visible container. Its one-second
		// Animation is set to hide the object again.
		wp.animCrystal = Make("animCrystal" + player, wp.animCrystalContainer, new Vector3(0, 2, z), false);
		var crystalLoss = wp.animCrystal.AddComponent<Animation>();
		crystalLoss.length = 1;
		crystalLoss.hidesObject = true;
		wp.animCrystal.AddComponent<Renderer>();
		wp.hitSound = new AudioClip("hit");
		wp.anniHitSound = new AudioClip("annihilateHit");
		wp.fireSound = new AudioClip("fire");
		wp.scrapeSound = new AudioClip("scrape");
		wp.clankSound = new AudioClip("clank");
		return wp;
	}

	/// <summary>
	/// Five objects per row, placed at x = i - 2, that is -2, -1, 0, 1 and 2.
	/// </summary>
	private static GameObject[] Row (string name, GameObject parent, float z, float y, bool rendered) {
		return Enumerable.Range(0, 5).Select(i => {
			var go = Make(name + "_" + i, parent, new Vector3(i - 2, y, z));
			if (rendered) go.AddComponent<Renderer>();
			return go;
		}).ToArray();
	}

	/// <summary>The piece prefab with its aim and wall prefabs, kept inactive as prefabs are.</summary>
	private static GameObject Piece () {
		// Aim and wall are separate inactive root objects, not children of the piece. Instantiate
		// clones only the piece's own tree, so clones keep pointing at these two prefabs, while
		// the light and explosion children are cloned per piece.
		var aim = Make("aim", null, Vector3.zero, false);
		aim.AddComponent<Renderer>();
		var wall = Make("wall", null, Vector3.zero, false);
		wall.tag = "d";
		Box(wall, new Vector3(6, 2, 1), false);
		wall.AddComponent<Renderer>();
		wall.AddComponent<DefenseObject>();

		var go = Make("piece", null, Vector3.zero, false);
		go.AddComponent<Rigidbody>();
		// The piece's box collider starts disabled.
		Box(go, new Vector3(1, 1, 1), false).enabled = false;
		go.AddComponent<Renderer>();
		go.AddComponent<LineRenderer>().enabled = false;
		var piece = go.AddComponent<PlaceableObject>();
		piece.lightSource = Make("pieceLight", go, Vector3.zero, false);
		piece.lightSource.AddComponent<Light>();
		piece.explodeParticle = Make("explosion", go, Vector3.zero, false);
		piece.testObject = aim;
		piece.blockerObj = wall;
		piece.shootSound = new AudioClip("shoot");
		piece.defenseSound = new AudioClip("defense");
		piece.explosionSound = new AudioClip("explosion");
		piece.collisionSound = new AudioClip("collision");
		return go;
	}

	/// <summary>
	/// Explicit parents, by field name, for menu objects that the naming rule in Ui would place
	/// wrongly. For example, colorUI1 ends in 1 but belongs under prepareUI.
	/// </summary>
	private static readonly Dictionary<string, string> menuParents = new Dictionary<string, string> {
		{ "settingsUIContainer", "settingsUI" }, { "creditsUI", "settingsUI" }, { "colorUI1", "prepareUI" }, { "colorUI2", "prepareUI" },
	};
	/// <summary>
	/// These UIManager fields are created inactive; every other menu object starts shown.
	/// </summary>
	private static readonly string[] hiddenAtStart = { "settingsUI", "creditsUI", "noSound", "noMusic", "prepareUI", "afterRoundMenuUI",
		"annhihilate1", "annhihilate2", "mainMenu1", "mainMenu2" };

	/// <summary>UIManager with every menu object it refers to, the main menu shown, music playing.</summary>
	private static UIManager Ui () {
		// Creates one object per public GameObject field of UIManager and picks its parent in this
		// order: the menuParents entry first. Otherwise, names ending in Text or starting with
		// graphics or no go under settingsUIContainer, names ending in 1 or 2 go under
		// afterRoundMenuUI, and all others stay at the root. For example, noSound lands under
		// settingsUIContainer. A parent must already be in made when its child's field comes up,
		// or the lookup throws.
		var ui = Make("UI", null, Vector3.zero).AddComponent<UIManager>();
		var made = new Dictionary<string, GameObject>();
		foreach (FieldInfo f in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject))) {
			string parent = menuParents.GetValueOrDefault(f.Name, f.Name.EndsWith("Text") || f.Name.StartsWith("graphics") || f.Name.StartsWith("no")
				? "settingsUIContainer" : f.Name.EndsWith("1") || f.Name.EndsWith("2") ? "afterRoundMenuUI" : null);
			var go = Make(f.Name, parent == null ? null : made[parent], Vector3.zero, !hiddenAtStart.Contains(f.Name));
			// Only the objects named ...Text get a Text component, which Show then prints.
			if (f.Name.EndsWith("Text")) go.AddComponent<Text>();
			made[f.Name] = go;
			f.SetValue(ui, go);
		}
		ui.directLight.AddComponent<Light>();
		ui.lightButton = Button("lightButton", ui.mainMenuUI);
		ui.rounds1 = Button("rounds1", ui.prepareUI);
		ui.rounds3 = Button("rounds3", ui.prepareUI);
		ui.rounds5 = Button("rounds5", ui.prepareUI);
		// One marker per possible round, each with an Animation and an Image whose colour Show can
		// print.
		ui.roundsResults = Enumerable.Range(0, 5).Select(i => {
			var marker = Make("round" + i, ui.afterRoundMenuUI, Vector3.zero);
			marker.AddComponent<Animation>();
			return marker.AddComponent<Image>();
		}).ToArray();
		ui.swoosh = new AudioClip("swoosh");
		ui.confirm = new AudioClip("confirm");
		ui.selectSound = new AudioClip("select");
		ui.music = Make("music", null, Vector3.zero).AddComponent<AudioSource>();
		ui.music.clip = new AudioClip("music");
		ui.music.Play();
		return ui;
	}

	private static Button Button (string name, GameObject parent) {
		var go = Make(name, parent, Vector3.zero);
		var button = go.AddComponent<Button>();
		button.image = go.AddComponent<Image>();
		return button;
	}

	/// <summary>
	/// Runs one command: touch FINGER began|moved|ended|canceled X Y, ui METHOD [NUMBER],
	/// wait SECONDS, show NAME.
	/// </summary>
	public void Run (string command) {
		// Repeated spaces are ignored. A command with too few words throws
		// IndexOutOfRangeException, which Program catches and prints.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "touch":
			// The phase is matched case-insensitively, so "began" gives TouchPhase.Began.
			var phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2], true);
			var position = new Vector2(Number(words[3]), Number(words[4]));
			// The touch exists only for this one frame, since the next Frame call replaces
			// Input.touches. The finger number is parsed as a float and truncated, so "1.7"
			// becomes finger 1.
			Engine.Frame(FrameTime, new Touch { fingerId = (int)Number(words[1]), phase = phase, position = position });
			break;
		case "ui":
			// Only public UIManager methods are found. An optional third word is passed as one int
			// argument, and DoNotWrapExceptions lets the method's own exception message reach the
			// error line.
			MethodInfo method = typeof(UIManager).GetMethod(words[1]) ?? throw new ArgumentException("no UI method " + words[1]);
			method.Invoke(ui, BindingFlags.DoNotWrapExceptions, null, words.Length > 2 ? new object[] { (int)Number(words[2]) } : null, null);
			Engine.Frame(FrameTime);
			break;
		case "wait":
			// The seconds are reparsed on each pass, and every pass is one full frame.
			for (float t = 0; t < Number(words[1]); t += FrameTime) Engine.Frame(FrameTime);
			break;
		case "show":
			Console.WriteLine(Show(words[1]));
			break;
		default:
			throw new ArgumentException("unknown command " + words[0]);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any locale.
	/// </summary>
	private static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>One object: shown or hidden, position, and what of text, colour and motion it has.</summary>
	public static string Show (string name) {
		// Find returns the newest object with that name, even a hidden one, so after a piece is
		// placed its clone is the one shown.
		GameObject go = GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
		var parts = new List<string> { name, go.activeInHierarchy ? "shown" : "hidden", "at " + go.transform.position };
		if (go.GetComponent<Text>() != null) parts.Add("text '" + go.GetComponent<Text>().text + "'");
		if (go.GetComponent<Image>() != null) parts.Add("colour " + go.GetComponent<Image>().color + (go.GetComponent<Image>().enabled ? "" : " off"));
		if (go.light != null) parts.Add("light " + go.light.color);
		if (go.renderer != null && go.renderer.material.GetColor("_RimColor").a > 0) parts.Add("rim " + go.renderer.material.GetColor("_RimColor"));
		// The vertical texture offset is printed with at most two decimals, such as 0.25.
		if (go.GetComponent<TextureAnimation>() != null) parts.Add("offset " + go.renderer.material.GetTextureOffset("_MainTex").y.ToString("0.##", CultureInfo.InvariantCulture));
		if (go.GetComponent<DefenseObject>() != null) parts.Add("health " + go.GetComponent<DefenseObject>().Health);
		if (go.GetComponent<CameraFade>() != null) parts.Add("overlay " + go.GetComponent<CameraFade>().overlay);
		if (go.animation != null && go.animation.isPlaying) parts.Add("animation playing");
		if ((go.GetComponent<ShakeObject>() != null && go.GetComponent<ShakeObject>().enabled) || (go.GetComponent<ShakeObjectLocal>() != null && go.GetComponent<ShakeObjectLocal>().enabled)) parts.Add("shaking");
		return string.Join(" ", parts);
	}

	/// <summary>Both energies, both bases' health, pieces placed, walls, time scale and the menu objects shown.</summary>
	public string Status () {
		// Lists the UIManager GameObject fields, in field order, whose objects are active in the
		// hierarchy.
		var shown = typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && ((GameObject)f.GetValue(ui)).activeInHierarchy).Select(f => f.Name);
		// The time scale always prints two decimals, so 1 shows as x1.00.
		return string.Format(CultureInfo.InvariantCulture, "energy {0}/{1} health {2}/{3} placed {4} walls {5} time x{6:0.00} touch {7} shown: {8}",
			game.Energy1, game.Energy2, base1.Health, base2.Health, game.PlacedObjects.Count, game.DefenseObjects, Time.timeScale,
			game.GetComponent<TouchControls>().enabled ? "on" : "off", string.Join(" ", shown));
	}
}
