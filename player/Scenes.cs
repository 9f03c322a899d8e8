/*
 * Builds each scene as a tree of GameObjects, adding the game's scripts and setting their fields
 * by hand. Build clears the shared state, makes a placeholder holder and a canvas, runs the
 * builder for the named scene, and then calls Fill. Fill gives every public field that is still
 * null a blank object of the right kind. Every object goes through Obj so that it is recorded in
 * built, and Fill only visits recorded objects. Materials and fonts are cached by name in
 * dictionaries that outlive a build. Tap handlers go into handlers, keyed by object, so typed
 * commands can drive buttons, toggles and sliders.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

/// <summary>
/// The scenes, built as their scene files would be: objects, components, tags, names and field values.
/// Art is blank: unset references are filled with blank placeholder objects (Fill).
/// </summary>
public partial class Player
{
	/// <summary>
	/// The index here is the index into every font array that Fonts returns, so each set has ten
	/// entries and, for example, index 2 is the French font.
	/// </summary>
	static readonly string[] languages = { "ChineseSimplified", "ChineseTraditional", "French", "German", "Italian", "Japanese", "Portuguese", "Russian", "Spanish", "Latin" };
	/// <summary>
	/// These are parallel arrays indexed by flip number minus one. Flip 3 costs 5000, unlocks at
	/// level 30, and its unlock label goes to loc.textsUGUI[34]. unlockSlots[0] is never read,
	/// because the first flip's label is skipped.
	/// </summary>
	static readonly int[] flipPrices = { 0, 2000, 5000, 10000, 20000 }, flipLevels = { 1, 15, 30, 50, 100 }, unlockSlots = { 0, 33, 34, 40, 41 };
	/// <summary>
	/// The array lengths also set the button counts in the shop: four trails and two targets.
	/// </summary>
	static readonly int[] trailPrices = { 0, 3000, 6000, 9000 }, targetPrices = { 0, 5000 };
	/// <summary>The board's edge, where the diver stands; the pool's water spans z -0.5 to 3.2.</summary>
	static readonly Vector3 board = new Vector3(0, 4, 1);

	/// <summary>
	/// Holds every object that Obj made during the current build. Fill reads only this list, so an
	/// object made any other way never has its references filled.
	/// </summary>
	readonly List<GameObject> built = new List<GameObject>();
	/// <summary>
	/// holder parents the blank placeholders. canvas is the default parent of every UI helper when
	/// no parent is given.
	/// </summary>
	Transform holder, canvas;

	/// <summary>
	/// Builds the named scene from scratch, so each call starts from empty lists.
	/// </summary>
	void Build(string scene)
	{
		// Clearing first stops Fill from revisiting the previous scene's objects, and stops taps
		// on old objects from still reaching their handlers.
		built.Clear();
		handlers.Clear();
		// Both are made before the switch, because Blank needs holder and the UI helpers fall back
		// to canvas.
		holder = Obj("Placeholders").transform;
		canvas = Rect("Canvas", null);
		switch (scene)
		{
			// kept builds only the persistent General and MyAds objects, and sZero adds its dialog
			// on top of them.
			case "kept": Kept(); break;
			case "sZero": Kept(); SZeroScene(); break;
			case "s0": Game(); break;
			case "sShop": Shop(); break;
			case "sCredits": Credits(); break;
			case "sHome": Home(); break;
			// An unknown name still gets the holder, the canvas and a Fill pass, but nothing else.
			default: Host.Print("no scene named " + scene); break;
		}
		// Runs last so the references set by hand are already in place, and only the fields still
		// null receive blanks.
		Fill();
	}

	// ---- building blocks ----

	GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, bool ui = false)
	{
		// A UI object gets a RectTransform at creation, which is what makes the casts to
		// RectTransform in Rect and elsewhere valid.
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Passing false keeps the object's local position, rotation and scale as set, instead of
		// preserving its world placement under the new parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		if (tag != null) go.tag = tag;
		built.Add(go);
		return go;
	}

	/// <summary>
	/// A null parent means the canvas, so these helpers cannot make a UI object at the root once a
	/// canvas exists.
	/// </summary>
	GameObject Ui(string name, Transform parent = null, bool active = true) => Obj(name, parent ?? canvas, active, null, true);
	RectTransform Rect(string name, Transform parent, bool active = true) => (RectTransform)Obj(name, parent ?? canvas, active, null, true).transform;
	TextMeshProUGUI Label(string name, Transform parent = null, string text = "", bool active = true) => Text<TextMeshProUGUI>(name, parent ?? canvas, text, active);
	TextMeshPro Label3D(string name, Transform parent, bool active = true) => Text<TextMeshPro>(name, parent, "", active);

	/// <summary>
	/// Both the 2D and the 3D labels are built on UI objects, so every label has a RectTransform.
	/// </summary>
	T Text<T>(string name, Transform parent, string text, bool active) where T : TMP_Text
	{
		T t = Obj(name, parent, active, null, true).AddComponent<T>();
		t.text = text;
		return t;
	}

	/// <summary>A tappable UI object with the script whose OnTouch or touch the tap calls.</summary>
	T Tap<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		// The Image added here is the one the scene builders later fetch with GetComponent<Image>
		// for icon and colour fields.
		GameObject go = Ui(name, parent, active);
		go.AddComponent<Button>();
		go.AddComponent<Image>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// This variant adds no Image and no script. Its handler receives the command's argument, which
	/// may be null. Any earlier handler stored for the same object is replaced.
	/// </summary>
	GameObject Tap(string name, Transform parent, Action<string> handler, bool active = true)
	{
		GameObject go = Ui(name, parent, active);
		go.AddComponent<Button>();
		handlers[go] = handler;
		return go;
	}

	/// <summary>
	/// Looks the name up first, so every request for "water" returns the same instance across
	/// builds. A colour set through the test panel's "water" material therefore reaches the pool's
	/// water renderer.
	/// </summary>
	Material Mat(string name)
	{
		if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(name);
		return m;
	}

	/// <summary>
	/// Makes a fresh, named asset on every call and caches nothing.
	/// </summary>
	T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	/// <summary>
	/// Can be called several times on one object; the ground, for example, carries four boxes.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Returns n inactive UI objects with numbered names, so Hidden(3, "GoalCheck", goals) makes
	/// GoalCheck0 to GoalCheck2.
	/// </summary>
	GameObject[] Hidden(int n, string name, Transform parent)
	{
		GameObject[] gos = new GameObject[n];
		for (int i = 0; i < n; i++) gos[i] = Ui(name + i, parent, false);
		return gos;
	}

	/// <summary>
	/// Adds a T to each of n numbered UI objects and returns those components in order.
	/// </summary>
	T[] Many<T>(int n, string name, Transform parent, bool active = true) where T : Component
	{
		T[] cs = new T[n];
		for (int i = 0; i < n; i++) cs[i] = Obj(name + i, parent, active, null, true).AddComponent<T>();
		return cs;
	}

	/// <summary>
	/// Makes n sprites with numbered names, such as Flip0 to Flip4 for n = 5. Nothing is cached.
	/// </summary>
	Sprite[] Sprites(int n, string name)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Asset<Sprite>(name + i);
		return s;
	}

	/// <summary>Fills each unset reference of the scene's scripts with a blank placeholder.</summary>
	void Fill()
	{
		// Iterates over a snapshot because Blank calls Obj, which appends to built. Changing the
		// list while enumerating it would throw, and the placeholders made here are not themselves
		// visited.
		foreach (GameObject go in built.ToArray())
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				// Skips scripts declared in Host's own assembly, so only the game's scripts are
				// filled.
				if (b.GetType().Assembly == typeof(Host).Assembly) continue;
				// Only public instance fields are considered. Value-type fields are never null, so
				// they are left alone, and fields marked HideInInspector are skipped too.
				foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.GetValue(b) == null && f.GetCustomAttribute<HideInInspector>() == null)
						f.SetValue(b, Blank(f.FieldType, f.Name));
			}
	}

	/// <summary>
	/// Chooses a placeholder from the field's type and names it after the field. Any type not
	/// handled here, such as arrays, scripts, colliders or rigidbodies, returns null and so stays
	/// unset.
	/// </summary>
	object Blank(Type t, string name)
	{
		// GameObjects are made inactive under holder. Transforms come from active UI objects, so a
		// field typed either Transform or RectTransform can hold them.
		if (t == typeof(GameObject)) return Obj(name, holder, false);
		if (t == typeof(Transform) || t == typeof(RectTransform)) return Obj(name, holder, true, null, true).transform;
		// A Material goes through the cache, so two scripts with a field of the same name share
		// one material.
		if (t == typeof(Material)) return Mat(name);
		if (t == typeof(Sprite) || t == typeof(Texture) || t == typeof(TMP_FontAsset))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t);
			asset.name = name;
			return asset;
		}
		// A component is only built if its type is declared in Host's assembly and is not a
		// collider, a Rigidbody or a script.
		bool art = typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Host).Assembly
			&& !typeof(Collider).IsAssignableFrom(t) && t != typeof(Rigidbody) && !typeof(MonoBehaviour).IsAssignableFrom(t);
		if (!art) return null;
		// A field typed Renderer receives a MeshRenderer. A renderer gets a material named after
		// the field, and an audio source gets a clip of length 10.
		Component c = Obj(name, holder, true, null, true).AddComponent(t == typeof(Renderer) ? typeof(MeshRenderer) : t);
		if (c is Renderer r) r.sharedMaterial = Mat(name);
		if (c is AudioSource a) a.clip = new AudioClip { name = name, length = 10 };
		return c;
	}

	void AbTests()
	{
		// For each cohort entry, this sets the public ABTests field with exactly that name to
		// true. For example, an argument AB_X sets the field AB_X. A name with no matching field
		// is printed and skipped.
		ABTests ab = Obj("ABTests", null, true, "abtests").AddComponent<ABTests>();
		foreach (string flag in cohort)
		{
			FieldInfo f = typeof(ABTests).GetField(flag);
			if (f != null) f.SetValue(ab, true);
			else Host.Print("unknown A/B flag " + flag);
		}
	}

	/// <summary>
	/// Each entry is named kind-language, for example "UI-French" at index 2. The array is new on
	/// every call, but the font assets are cached and shared.
	/// </summary>
	TMP_FontAsset[] Fonts(string kind)
	{
		TMP_FontAsset[] set = new TMP_FontAsset[languages.Length];
		for (int i = 0; i < set.Length; i++)
		{
			string n = kind + "-" + languages[i];
			if (!fonts.TryGetValue(n, out set[i])) fonts[n] = set[i] = Asset<TMP_FontAsset>(n);
		}
		return set;
	}

	AudioSource Sound(string name)
	{
		// The source sits under holder with a clip of length 10, the same as the blank audio
		// sources that Blank makes.
		AudioSource a = Obj(name, holder).AddComponent<AudioSource>();
		a.clip = new AudioClip { name = name, length = 10 };
		return a;
	}

	/// <summary>A pool: water (trigger), the floor 25 under it ("bottom"), the ground around it, and its duck.</summary>
	GameObject PoolObject(string name, bool withDuck, bool active)
	{
		GameObject p = Obj(name, null, active, "pool");
		// The root is at y -1, so every local y below is one lower in the world.
		p.transform.position = new Vector3(0, -1, 0);
		GameObject water = Obj("Water", p.transform, true, "water");
		// The trigger spans local y -25 to 0 and z -0.5 to 3.2, and x -1.5 to 1.5.
		Box(water, new Vector3(0, -12.5f, 1.35f), new Vector3(3, 25, 3.7f), true);
		GameObject floor = Obj("PoolFloor", p.transform, true, "bottom");
		// This is a slab 1 thick from local y -26 to -25, lying just under the water's bottom.
		Box(floor, new Vector3(0, -25.5f, 1.35f), new Vector3(3, 1, 3.7f));
		GameObject ground = Obj("Ground", p.transform, true, "ground");
		// These four slabs, with tops at local y 0, frame the 3 by 3.7 opening. The near slab runs
		// z -20.5 to -0.5 and the far one 3.2 to 23.2. The side slabs run x from ±1.5 to ±21.5.
		Box(ground, new Vector3(0, -0.5f, -10.5f), new Vector3(40, 1, 20));
		Box(ground, new Vector3(0, -0.5f, 13.2f), new Vector3(40, 1, 20));
		Box(ground, new Vector3(-11.5f, -0.5f, 1.35f), new Vector3(20, 1, 3.7f));
		Box(ground, new Vector3(11.5f, -0.5f, 1.35f), new Vector3(20, 1, 3.7f));
		// The home scene uses this early return, so its pool has no water animation, duck or depth
		// object.
		if (!withDuck) return p;
		Water w = water.AddComponent<Water>();
		w.rd = water.AddComponent<MeshRenderer>();
		w.rd.sharedMaterial = Mat("water");
		w.animSpeedX = 0.01f;
		w.animSpeedY = 0.02f;
		GameObject duckGo = Obj("Duck", p.transform, true, "duck");
		Duck duck = duckGo.AddComponent<Duck>();
		duck.rb = duckGo.AddComponent<Rigidbody>();
		duck.rb.drag = 2;
		// This collider is solid, not a trigger, unlike the water.
		Box(duckGo, new Vector3(0, 0.15f, 0), new Vector3(0.4f, 0.3f, 0.9f));
		duck.zMin = 0;
		duck.zMax = 2.7f;
		duck.targetPos = Obj("DuckTarget", p.transform).transform;
		Obj("PoolDepth", p.transform).AddComponent<PoolDepth>();
		return p;
	}

	/// <summary>The diver under its pivot on the board: body, head and feet points, pieces, trails.</summary>
	Rigidbody Diver(Transform pivot, out BoxCollider col, out GameObject body, out Animator animator, out Transform top, out Transform bottom, out GameObject demolition, out Rigidbody[] pieces)
	{
		// The diver starts kinematic with a mass of 50. Its box runs from the feet at local 0 up
		// to 1.8, which is where Top is placed.
		GameObject d = Obj("Diver", pivot, true, "Player");
		Rigidbody rb = d.AddComponent<Rigidbody>();
		rb.mass = 50;
		rb.isKinematic = true;
		rb.inertiaTensor = Vector3.one * 0.7f;
		col = Box(d, new Vector3(0, 0.9f, 0), new Vector3(0.5f, 1.8f, 0.4f));
		body = Obj("DiverBody", d.transform);
		MeshRenderer rd = body.AddComponent<MeshRenderer>();
		rd.sharedMaterials = new[] { Mat("diver"), Mat("diverSuite") };
		animator = d.AddComponent<Animator>();
		animator.AddParameters("idle", "idleHands", "sit", "sitHands", "jump", "jumpFront", "group", "ungroup");
		top = Obj("Top", d.transform).transform;
		top.localPosition = new Vector3(0, 1.8f, 0);
		bottom = Obj("Bottom", d.transform).transform;
		demolition = Obj("Demolition", d.transform, false);
		// These are four breakable pieces under the inactive Demolition object, stacked at local y
		// 0.2, 0.65, 1.1 and 1.55.
		pieces = new Rigidbody[4];
		for (int i = 0; i < pieces.Length; i++)
		{
			GameObject piece = Obj("Piece" + i, demolition.transform);
			piece.transform.localPosition = new Vector3(0, 0.45f * i + 0.2f, 0);
			pieces[i] = piece.AddComponent<Rigidbody>();
			pieces[i].mass = 10;
			Box(piece, Vector3.zero, Vector3.one * 0.3f);
		}
		return rb;
	}

	// ---- scenes ----

	void Kept()
	{
		General general = Obj("General", null, true, "general").AddComponent<General>();
		general.fontAssets = Fonts("UI");
		general.fontAssets3D = Fonts("3D");
		general.fontAssetsTitle = Fonts("Title");
		Obj("MyAds", null, true, "MyAds").AddComponent<MyAds>();
	}

	void SZeroScene()
	{
		SZero zero = Obj("SZero").AddComponent<SZero>();
		zero.dialog = Ui("Dialog");
		Tap<On_DialogOK>("ButtonDialogOK", zero.dialog.transform);
	}

	void Game()
	{
		AbTests();
		GM gm = Obj("GM", null, true, "GM").AddComponent<GM>();
		Localization loc = gm.loc_cs = Obj("Localization").AddComponent<Localization>();
		gm.purple = new Color(0.6f, 0.2f, 0.9f);
		gm.green = Color.green;

		// start screen
		gm.title = Rect("Title", null);
		// The title label fills slot 0 of the localization title texts, and the bonus label below
		// fills slot 6.
		loc.textsTitle[0] = Label("TitleText", gm.title);
		Obj("Eye", gm.title, true, null, true).AddComponent<Eyes>().rect = Rect("Pupil", gm.title);
		gm.levelText = Label("LevelText");
		gm.attemptsText = Label("AttemptsText");
		RectTransform scorePanel = Rect("ScorePanel", null);
		gm.scoreText = Label("ScoreText", scorePanel);
		gm.levelUI = Rect("LevelCard", null);
		gm.levelUIIcon = Ui("LevelIcon", gm.levelUI).AddComponent<Image>();
		gm.levelUIIcons = Sprites(6, "LevelIcon");
		gm.levelUIText = Label("LevelCardTitle", gm.levelUI);
		gm.levelUIDescription = Label("LevelCardGoal", gm.levelUI);
		gm.playButton = (RectTransform)Tap<On_Play>("ButtonPlay").transform;
		gm.bottomButtons = Rect("BottomButtons", null);
		gm.noadsButton = Rect("ButtonNoAds", gm.bottomButtons);
		gm.highscoresButton = Rect("ButtonHighscores", gm.bottomButtons);
		TextMeshProUGUI bonus = Label("BonusText", null, "", false);
		loc.textsTitle[6] = bonus;
		gm.bonusText = bonus.gameObject;
		gm.buttonShop = Tap<On_Shop>("ButtonShop", null, false).gameObject;

		// settings
		GameObject settingsGo = Ui("ButtonSettings");
		Button settingsButton = settingsGo.AddComponent<Button>();
		On_Settings settings = gm.settings_cs = settingsGo.AddComponent<On_Settings>();
		settings.settingsButton = settingsButton;
		settings.settingsImg = settingsGo.AddComponent<Image>();
		settings.bg = Rect("SettingsBackground", settingsGo.transform);
		// The array order fixes each button's role. Index 0 sets isSound, and so on up to index 7,
		// which sets isRestoreIAP.
		string[] kinds = { "Sound", "Vibrate", "Rate", "Share", "Page", "Credits", "Privacy", "Restore" };
		settings.buttons = new GameObject[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			On_Button b = Tap<On_Button>("Button" + kinds[i], settingsGo.transform, false);
			Ui("Icon", b.transform).AddComponent<Image>();
			b.isSound = i == 0; b.isVibrate = i == 1; b.isRate = i == 2; b.isShare = i == 3;
			b.isFB = i == 4; b.isCredits = i == 5; b.isPolicy = i == 6; b.isRestoreIAP = i == 7;
			// The button's single Image serves as both its sound icon and its vibrate icon.
			b.sound = b.vibrate = b.GetComponent<Image>();
			settings.buttons[i] = b.gameObject;
		}

		// play
		gm.statsContainer = Rect("Stats", null);
		string[] statNames = { "Flips", "Duck", "Entry", "Depth", "Touchdown", "DuckDepth" };
		string[] statTexts = { "FLIPS", "DUCK", "ENTRY", "DEPTH", "TOUCH\nDOWN", "DUCK\nDEPTH" };
		gm.stats = new TextMeshProUGUI[6];
		// Each stat starts as its name followed by a 0 on the next line, drawn at size 36;
		// TOUCHDOWN and DUCK DEPTH wrap onto two lines.
		for (int i = 0; i < 6; i++) gm.stats[i] = Label("Stat" + statNames[i], gm.statsContainer, statTexts[i] + "\n<size=36>0");
		Transform goals = Obj("Goals").transform;
		loc.texts3D[31] = Label3D("GoalHeader", goals);
		gm.goalsText = new TextMeshPro[3];
		gm.currentValuesText = new TextMeshPro[3];
		for (int i = 0; i < 3; i++)
		{
			gm.goalsText[i] = Label3D("Goal" + i, goals, false);
			gm.currentValuesText[i] = Label3D("GoalValue" + i, goals, false);
		}
		gm.goalCheckMarks = Hidden(3, "GoalCheck", goals);
		gm.goalXMarks = Hidden(3, "GoalX", goals);
		gm.goalsArrow = Obj("GoalsArrow", goals, false).transform;
		Transform board3D = Obj("Scoreboard").transform;
		loc.texts3D[18] = Label3D("LabelDuckDepth", board3D);
		loc.texts3D[19] = Label3D("LabelTouchdown", board3D);
		loc.texts3D[20] = Label3D("LabelHitDuck", board3D);
		// i runs from 36 to 38, giving Plus1 to Plus3 in 3D text slots 36 to 38.
		for (int i = 36; i <= 38; i++) loc.texts3D[i] = Label3D("Plus" + (i - 35), board3D);
		gm.starBorders = new Transform[3];
		gm.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			gm.starBorders[i] = Obj("StarBorder" + i, goals, false).transform;
			// The borders start inactive and the stars active, and both use the one cached "star"
			// material.
			gm.starBorders[i].gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat("star");
			gm.stars[i] = Obj("Star" + i, goals);
			gm.stars[i].AddComponent<MeshRenderer>().sharedMaterial = Mat("star");
		}
		gm.lastAttemptText = Label("Banner", null, "", false);
		string[] awards = { "Rings", "PerfectEntry", "Touchdown", "DuckHit", "FirstTry", "GreatEntry", "PerfectDuckHit" };
		// This array is parallel to awards, so "Rings" goes to textsUGUI[25] and "PerfectDuckHit"
		// to textsUGUI[30]. gm.awardTexts keeps the awards order.
		int[] awardSlots = { 25, 26, 28, 24, 29, 27, 30 };
		gm.awardTexts = new TextMeshProUGUI[awards.Length];
		for (int i = 0; i < awards.Length; i++) loc.textsUGUI[awardSlots[i]] = gm.awardTexts[i] = Label("Award" + awards[i], null, "", false);
		gm.tutorial = Rect("Tutorial", null, false);
		gm.tutHand = Rect("TutorialHand", gm.tutorial, false);
		loc.textsUGUI[7] = gm.tutText = Label("TutorialText", gm.tutorial);
		gm.tapDeeper = Ui("TapDeeper", null, false);
		gm.tapProgress = Rect("TapProgress", gm.tapDeeper.transform);
		gm.tapHand = Rect("TapHand", gm.tapDeeper.transform);
		gm.psExceedGoal = Many<ParticleSystem>(3, "ExceedGoal", goals, false);
		gm.psWin = Obj("Win", null, false).AddComponent<ParticleSystem>();
		On_Pause pause = Tap<On_Pause>("ButtonPause", null, false);
		gm.pauseButton = pause.gameObject;
		pause.pause = Rect("PausePanel", null, false);
		// The continue button is told about the pause panel, the pause button, the settings button
		// and the no-ads button, all made above.
		On_Continue cont = Tap<On_Continue>("ButtonContinue", pause.pause);
		cont.GM = gm;
		cont.pause = pause.pause;
		cont.pauseButton = (RectTransform)pause.transform;
		cont.settings = (RectTransform)settingsGo.transform;
		cont.noAds = gm.noadsButton;

		// flip choice
		gm.flipSelect = Ui("FlipSelect", null, false);
		gm.flipCheckmarks = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			On_SelectFlip f = Tap<On_SelectFlip>("Flip" + (i + 1), gm.flipSelect.transform);
			f.GM = gm;
			// flipIndex is 1-based, so the free flip available from level 1 is flip 1.
			f.flipIndex = i + 1;
			f.price = flipPrices[i];
			f.levelUnlock = flipLevels[i];
			f.priceText = Label("Price", f.transform, flipPrices[i] + "").gameObject;
			TextMeshProUGUI unlock = Label("Unlock", f.transform);
			// Flips 2 to 5 send their unlock labels to slots 33, 34, 40 and 41. The first flip's
			// label is not registered for localization.
			if (i > 0) loc.textsUGUI[unlockSlots[i]] = unlock;
			f.unlockText = unlock.gameObject;
			gm.flipCheckmarks[i] = f.checkmark = Ui("Checkmark", f.transform, false);
		}
		gm.flipSprites = Sprites(5, "Flip");

		// result
		gm.wellDoneText = Label("Result", null, "", false);
		gm.goUI = Rect("GameOver", null);
		gm.goLabelText = Label("GameOverLabel", gm.goUI);
		gm.goScoreText = Label("GameOverScore", gm.goUI, "", false);
		gm.goButtons = Hidden(3, "GameOverIcon", gm.goUI);
		gm.bottomButtonsOnGO = Rect("GameOverButtons", null, false);
		Tap<On_Home>("ButtonHome", gm.bottomButtonsOnGO);
		Tap<On_ButtonFlipSelect>("ButtonFlipSelect", gm.bottomButtonsOnGO);
		gm.restartButtons = new GameObject[3];
		for (int i = 0; i < 3; i++) gm.restartButtons[i] = Tap<On_Restart>("ButtonRestart", gm.bottomButtonsOnGO, false).gameObject;
		On_SkipLevel skip = Tap<On_SkipLevel>("ButtonSkipLevel", gm.bottomButtonsOnGO, false);
		gm.skipLevelButton = skip.gameObject;
		loc.textsUGUI[32] = Label("SkipText", skip.transform);
		skip.progresses = new RectTransform[4];
		for (int i = 0; i < 4; i++) skip.progresses[i] = Rect("SkipProgress" + i, skip.transform);
		gm.buttonReplayTutorial = Tap<On_ReplayTutorial>("ButtonReplayTutorial", gm.bottomButtonsOnGO, false).gameObject;

		// world
		gm.pools = new Transform[11];
		// This makes eleven inactive pools, each with its own duck and water.
		for (int i = 0; i < gm.pools.Length; i++) gm.pools[i] = PoolObject("Pool" + i, true, false).transform;
		// Pool 4's component is added first and kept in pool4_cs. The loop reuses it at index 4,
		// so that pool does not get a second Pool. Every pool gets an empty duckPosZ.
		Pool pool4 = gm.pool4_cs = gm.pools[4].gameObject.AddComponent<Pool>();
		for (int i = 0; i < gm.pools.Length; i++)
		{
			Pool p = i == 4 ? pool4 : gm.pools[i].gameObject.AddComponent<Pool>();
			p.duckPosZ = new float[0];
		}
		// These use goal lists 6 and 7. For example, Goals(1, 6) gives depth 2 and entry 3, and
		// Goals(2, 7) gives flips 1 and duckDepth 2.
		pool4.tasks1 = Goals(1, 6); pool4.tasks2 = Goals(2, 7); pool4.tasks3 = Goals(3, 6); pool4.tasks4 = Goals(4, 7); pool4.tasks5 = Goals(5, 6);
		// This sets goals_1_1 through goals_5_8 to lists 0 to 7. If a field name is missing,
		// GetField returns null and SetValue throws.
		for (int s = 1; s <= 5; s++)
			for (int i = 1; i <= 8; i++)
				typeof(GM).GetField("goals_" + s + "_" + i).SetValue(gm, Goals(s, i - 1));
		Obj("Tower").AddComponent<Tower>().GM = gm;
		GameObject jumpOff = Obj("JumpOff", null, true, "jumpOff");
		// The trigger is centred at (0, 4.2, 2.35) and measures 2 by 1.2 by 0.8.
		jumpOff.transform.position = board + new Vector3(0, 0.2f, 1.35f);
		Box(jumpOff, Vector3.zero, new Vector3(2, 1.2f, 0.8f), true);
		gm.locations = new GameObject[3];
		string[] places = { "Park", "City", "Farm" };
		for (int i = 0; i < 3; i++) gm.locations[i] = Obj("Location" + places[i], null, false);
		// Only the Farm location, index 2, gets hay: three objects with random scale.
		for (int i = 0; i < 3; i++) Obj("Hay" + i, gm.locations[2].transform).AddComponent<Hay>().randomScale = true;
		gm.groundMat = Mat("ground");
		// These colours follow the places order: Park, then City, then Farm.
		gm.groundColors = new[] { new Color(0.4f, 0.8f, 0.3f), new Color(0.5f, 0.5f, 0.5f), new Color(0.9f, 0.8f, 0.4f) };
		gm.cars = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject car = Obj("Car" + i);
			car.AddComponent<MeshRenderer>().sharedMaterial = Mat("car");
			gm.cars[i] = Host.MakePrefab(car).transform;
		}
		gm.rings = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject ring = Obj("Ring" + i, null, true, "ring");
			ring.AddComponent<Ring>();
			// The opening is a trigger; the solid rim around it crashes a diver that hits it.
			Box(ring, Vector3.zero, new Vector3(1.2f, 0.2f, 1.2f), true);
			// side takes the values -1 and 1. This places bars at x ±0.7 and z ±0.7, each 0.2
			// thick, which frame the 1.2-wide trigger from 0.6 to 0.8 out.
			for (int side = -1; side <= 1; side += 2)
			{
				Box(ring, new Vector3(0.7f * side, 0, 0), new Vector3(0.2f, 0.2f, 1.6f));
				Box(ring, new Vector3(0, 0, 0.7f * side), new Vector3(1.2f, 0.2f, 0.2f));
			}
			gm.rings[i] = Host.MakePrefab(ring);
		}
		gm.trailColor = Mat("trail");
		Obj("Clouds", null, true, "clouds");
		for (int i = 0; i < 2; i++)
		{
			Spectator sp = Obj("OtherDiver" + i, null, true, "spectator").AddComponent<Spectator>();
			// The two other divers stand at x -4 and 4, at z 8. Their index values are 1 and 2,
			// and their trigger boxes match the diver's box.
			sp.transform.position = new Vector3(i == 0 ? -4 : 4, 0, 8);
			sp.GM = gm;
			sp.index = i + 1;
			sp.col = Box(sp.gameObject, new Vector3(0, 0.9f, 0), new Vector3(0.5f, 1.8f, 0.4f), true);
			sp.body = Obj("Body", sp.transform);
			sp.rd = sp.body.AddComponent<MeshRenderer>();
			sp.rd.sharedMaterials = new[] { Mat("spectator"), Mat("spectatorSuit") };
			sp.demolition = Obj("Demolition", sp.transform, false);
			sp.rbs = new[] { Obj("Piece", sp.demolition.transform).AddComponent<Rigidbody>() };
		}
		for (int i = 0; i < 3; i++)
		{
			Spect s = Obj("Spectator" + i, null, true, "spect").AddComponent<Spect>();
			// The three spectators stand at x -6, 0 and 6, at height 2 and z 10.
			s.transform.position = new Vector3(-6 + 6 * i, 2, 10);
			s.handL = Obj("HandL", s.transform).transform;
			s.handR = Obj("HandR", s.transform).transform;
			s.rds = new Renderer[] { s.gameObject.AddComponent<MeshRenderer>() };
			s.mats = new[] { Mat("crowd0"), Mat("crowd1"), Mat("crowd2") };
			s.axis = new Vector3(0.5f, 0, 0);
		}
		// Each sound is stored in its own GM field and also in allAudios, in this order.
		gm.allAudios = new[] { gm.wind = Sound("Wind"), gm.jump = Sound("Jump"), gm.flip = Sound("Flip"), gm.death = Sound("Death"),
			gm.splashSmall = Sound("SplashSmall"), gm.splashBig = Sound("SplashBig"), gm.underwater = Sound("Underwater"),
			gm.touchdown = Sound("Touchdown"), gm.street = Sound("Street"), gm.levelUp = Sound("LevelUp") };
		Obj("FPS", canvas, true, null, true).AddComponent<FPSCounter>().txt = Label("FPSText", canvas);

		// diver and camera
		Transform pivot = Obj("DiverPivot").transform;
		pivot.position = board;
		Rigidbody rb = Diver(pivot, out BoxCollider col, out GameObject body, out Animator animator, out Transform top, out Transform bottom, out GameObject demolition, out Rigidbody[] pieces);
		// The script's fields all come from the parts that Diver returned. girlPivot is the board
		// pivot, which is the diver's parent.
		Diver diver = gm.diver_cs = rb.gameObject.AddComponent<Diver>();
		diver.GM = gm;
		diver.rb = rb; diver.col = col; diver.diverBody = body; diver.animator = animator; diver.girlPivot = pivot;
		diver.top = top; diver.bottom = bottom; diver.demolition = demolition; diver.rbs = pieces;
		diver.body_rd = body.GetComponent<Renderer>();
		diver.trails = Many<TrailRenderer>(2, "Trail", rb.transform);
		diver.trailsPS = Many<ParticleSystem>(2, "TrailParticles", rb.transform, false);
		// Each of the two trail particle systems also gets a ParticleSystemRenderer.
		foreach (ParticleSystem ps in diver.trailsPS) ps.gameObject.AddComponent<ParticleSystemRenderer>();
		diver.trailsPSMats = new[] { Mat("trailStars"), Mat("trailBubbles"), Mat("trailHearts") };
		diver.arrows = Obj("Arrows", null, false).transform;
		diver.arrows.position = new Vector3(0, 0, 1.5f);
		Obj("Sky").AddComponent<Follow>().target = rb.transform;
		GameObject camGo = Obj("Main Camera");
		camGo.AddComponent<Camera>();
		Cam cam = diver.cam_cs = camGo.AddComponent<Cam>();
		cam.target = rb.transform;
		// The camera offsets are 6 and 1, the same as the x and y of the home camera's offset.
		cam.deltaX = 6;
		cam.deltaY = 1;
		cam.underwater = Obj("UnderwaterOverlay", null, false);
		Underwater uw = cam.underwater.AddComponent<Underwater>();
		uw.mat = Mat("underwater");
		uw.animSpeedX = 0.02f;
		uw.animSpeedY = 0.05f;

		// This is called last, when the GM and its canvas are complete, and it finishes by handing
		// the canvas to the GM.
		TestAppPanel(gm, cam);
	}

	/// <summary>The multitask goals of a sub level; lists 6 and 7 are the easier ones of levels below 13.</summary>
	static Tasks[] Goals(int s, int i)
	{
		Tasks T(string n, float v) => new Tasks { taskName = n, taskTargetValue = v };
		// i mod 4 picks one of four goal shapes, so lists 4 to 7 repeat the shapes of 0 to 3 with
		// s scaling the targets. For s = 3 and i = 0 the goals are depth 8, flips 1.5 and entry 5.
		// In case 1, s / 2 is integer division, so s = 5 gives entry 6.
		switch (i % 4)
		{
			case 0: return new[] { T("depth", 2 + 2 * s), T("flips", 0.5f * s), T("entry", 5) };
			case 1: return new[] { T("duck", 1), T("entry", 4 + s / 2) };
			case 2: return new[] { T("depth", 1 + s), T("entry", 3) };
			default: return new[] { T("flips", 0.5f * s), T("duckDepth", s) };
		}
	}

	void TestAppPanel(GM gm, Cam cam)
	{
		TestApp ta = gm.testApp_cs = Obj("TestApp").AddComponent<TestApp>();
		ta.GM = gm;
		// The open button and the close button both call ShowTestAppUI.
		GameObject button = Tap("ButtonTestApp", null, v => ta.ShowTestAppUI(), false);
		gm.ta_button = (RectTransform)button.transform;
		ta.testAppButton = Ui("Image", button.transform).AddComponent<Image>();
		ta.testAppUI = Ui("TestAppPanel", null, false);
		Transform panel = ta.testAppUI.transform;
		Tap("ButtonCloseTestApp", panel, v => ta.ShowTestAppUI());
		string[] toggles = { "Clouds", "Diver", "OtherDivers", "Spectators", "UI" };
		Action<bool>[] hides = { ta.HideClouds, ta.HideDiver, ta.HideOtherDivers, ta.HideSpectators, ta.HideUI };
		ta.checkBoxes = new Toggle[toggles.Length];
		for (int i = 0; i < toggles.Length; i++)
		{
			Toggle t = ta.checkBoxes[i] = Ui("Toggle" + toggles[i], panel).AddComponent<Toggle>();
			// Copying the action into a local gives each lambda its own action. A capture of
			// hides[i] would read the shared loop variable when the handler runs, after the loop
			// has finished.
			Action<bool> hide = hides[i];
			// With an argument, the toggle takes the parsed state, and bool.Parse throws on
			// anything but true or false. Without one, the toggle flips. Either way the new state
			// goes to the matching hide action.
			handlers[t.gameObject] = v => { t.isOn = v != null ? bool.Parse(v) : !t.isOn; hide(t.isOn); };
		}
		string[] names = { "diver", "diverSuite", "trail", "sky", "tower", "board", "duck", "ring", "car", "spectator", "water",
			"tile0", "tile1", "tile2", "tile3", "stand0", "stand1", "stand2", "stand3", "ground", "road" };
		ta.mats = new Material[names.Length];
		ta.matsBckp = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			ta.mats[i] = Mat(names[i]);
			// A backup copy is made once per name and kept across builds. A later build therefore
			// still restores the first values, not ones tweaked in an earlier session.
			if (!materials.ContainsKey("backup-" + names[i])) materials["backup-" + names[i]] = new Material(ta.mats[i]);
			ta.matsBckp[i] = materials["backup-" + names[i]];
		}
		ta.colorButtons = new Image[15];
		for (int i = 0; i < 15; i++)
		{
			// Buttons 0 to 11 edit materials 0 to 11, and buttons 12, 13 and 14 edit materials 15,
			// 19 and 20 (stand0, ground and road). tile1 to tile3 and stand1 to stand3 get no
			// button. index is a per-iteration local, so each lambda keeps its own value.
			int index = i == 12 ? 15 : i == 13 ? 19 : i == 14 ? 20 : i;
			ta.colorButtons[i] = Tap("TAColor" + i, panel, v => ta.ShowColorPicker(index)).AddComponent<Image>();
		}
		ta.colorPicker = Ui("TAColorPicker", panel, false);
		ta.picker = Ui("TAPicker", ta.colorPicker.transform).AddComponent<ColorPickerControl>();
		Tap("ButtonCloseColorPicker", ta.colorPicker.transform, v => ta.HideColorPicker());
		Slider Slide(string n, float min, float max, Action<float> set)
		{
			Slider s = Ui("Slider" + n, panel).AddComponent<Slider>();
			s.minValue = min;
			s.maxValue = max;
			// Parsing uses the invariant culture, so "1.5" is read the same way under every system
			// locale. The callback receives the slider's value after it has been set.
			handlers[s.gameObject] = v => { s.value = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); set(s.value); };
			return s;
		}
		ta.x = Slide("X", -20, 20, ta.SetCameraX);
		ta.y = Slide("Y", -20, 20, ta.SetCameraY);
		ta.z = Slide("Z", -20, 20, ta.SetCameraZ);
		ta.fov = Slide("FOV", 10, 120, ta.SetFOV);
		ta.xText = Label("XText", panel); ta.yText = Label("YText", panel); ta.zText = Label("ZText", panel); ta.fovText = Label("FOVText", panel);
		ta.buttonCoins = Tap("ButtonCoins", panel, v => ta.AddCoins());
		// A tap with no argument passes an empty string.
		Tap("InputLevel", panel, v => ta.SetLevel(v ?? ""));
		Tap("InputSublevel", panel, v => ta.SetSublevel(v ?? ""));
		Tap("ButtonLoadLevel", panel, v => ta.LoadLevel());
		Tap("ButtonResetFloor", panel, v => ta.ResetFloorMat());
		Tap("ButtonResetCamera", panel, v => ta.ResetCamera());
		Tap("ButtonResetAll", panel, v => ta.ResetAll());
		gm.canvas = (RectTransform)canvas;
	}

	void Shop()
	{
		AbTests();
		GM_Shop shop = Obj("GM_Shop").AddComponent<GM_Shop>();
		shop.diver = Mat("diver"); shop.diverSuite = Mat("diverSuite"); shop.trail = Mat("trail");
		shop.diverBodyShop = Mat("diverBodyShop"); shop.diverSuiteShop = Mat("diverSuiteShop"); shop.trailShop = Mat("trailShop");
		shop.canvas = (RectTransform)canvas;
		shop.scoreText = Label("ScoreText");
		shop.animator = Obj("ShopDiver").AddComponent<Animator>();
		shop.animator.AddParameters("idle", "sit");
		shop.shopContainer = Rect("ShopContainer", null);
		Transform flips = Rect("Flips", shop.shopContainer), trails = Rect("Trails", shop.shopContainer);
		Transform targets = Rect("Targets", shop.shopContainer), colors = Rect("Colors", shop.shopContainer);
		shop.shopContainers = new[] { flips.gameObject, trails.gameObject, targets.gameObject, colors.gameObject };
		shop.flipCheckmarks = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			On_ShopSelectFlip f = Tap<On_ShopSelectFlip>("ShopFlip" + (i + 1), flips);
			f.GM = shop;
			f.flipIndex = i + 1;
			f.price = flipPrices[i];
			f.levelUnlock = flipLevels[i];
			f.priceText = Label("Price", f.transform, flipPrices[i] + "").gameObject;
			TextMeshProUGUI unlock = Label("Unlock", f.transform);
			// Here the shop keeps its own label array, so flip 2's unlock label lands at index 0.
			if (i > 0) shop.textsUGUI[i - 1] = unlock;
			f.unlockText = unlock.gameObject;
			shop.flipCheckmarks[i] = f.checkmark = Ui("Checkmark", f.transform, false);
		}
		shop.trailCheckmarks = new GameObject[trailPrices.Length];
		for (int i = 0; i < trailPrices.Length; i++)
		{
			On_ShopSelectTrail t = Tap<On_ShopSelectTrail>("ShopTrail" + (i + 1), trails);
			t.GM = shop;
			t.trailIndex = i + 1;
			t.price = trailPrices[i];
			t.priceText = Label("Price", t.transform, trailPrices[i] + "").gameObject;
			shop.trailCheckmarks[i] = t.checkmark = Ui("Checkmark", t.transform, false);
		}
		shop.targetCheckmarks = new GameObject[targetPrices.Length];
		for (int i = 0; i < targetPrices.Length; i++)
		{
			On_ShopTargetSelect t = Tap<On_ShopTargetSelect>("ShopTarget" + (i + 1), targets);
			t.GM = shop;
			t.targetIndex = i + 1;
			t.price = targetPrices[i];
			t.priceText = Label("Price", t.transform, targetPrices[i] + "").gameObject;
			shop.targetCheckmarks[i] = t.checkmark = Ui("Checkmark", t.transform, false);
		}
		string[] parts = { "Body", "Suit", "Trail" };
		Image[] images = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			On_ShopChangeColor c = Tap<On_ShopChangeColor>("Button" + parts[i] + "Color", colors);
			c.shop_cs = shop;
			c.img = images[i] = c.GetComponent<Image>();
			// The parts order fixes each button's role: Body, then Suit, then Trail.
			c.isBodyColor = i == 0; c.isSuiteColor = i == 1; c.isTrailColor = i == 2;
		}
		shop.changeBody_img = images[0]; shop.changeSuite_img = images[1]; shop.changeTrail_img = images[2];
		// These are inactive objects for three A/B variants, in the order they are listed.
		shop.AB_gos = new[] { Ui("AB_TrailColor", null, false), Ui("AB_NewTrails", null, false), Ui("AB_RemoveTarget", null, false) };
		GameObject picker = Ui("ColorPicker");
		shop.pickerPrefab = picker.AddComponent<CUIColorPicker>();
		On_ColorPickerButton ok = Tap<On_ColorPickerButton>("ButtonOK", picker.transform);
		ok.isOk = true;
		ok.img = ok.GetComponent<Image>();
		On_ColorPickerButton close = Tap<On_ColorPickerButton>("ButtonClose", picker.transform);
		close.isClose = true;
		close.img = close.GetComponent<Image>();
		Host.MakePrefab(picker);
		Tap<On_Back>("ButtonBack");
	}

	void Credits()
	{
		TextMeshProUGUI text = Label("CreditsText", null,
			"Sounds: <link=\"https://freesound.org\">freesound.org</link> Fonts: <link=\"https://fonts.google.com\">Google Fonts</link>");
		text.rectTransform.sizeDelta = new Vector2(800, 100);
		// The hyperlink script needs both the text and a camera, which is made just below.
		OpenHyperlinks links = text.gameObject.AddComponent<OpenHyperlinks>();
		links.pTextMeshPro = text;
		GameObject camGo = Obj("Main Camera");
		links.pCamera = camGo.AddComponent<Camera>();
		Tap<On_Back>("ButtonBack");
	}

	void Home()
	{
		// GM_Home carries the same "GM" tag as the game's GM.
		GM_Home gm = Obj("GM_Home", null, true, "GM").AddComponent<GM_Home>();
		// The home pool has no duck, and its Pool component is disabled.
		GameObject pool = PoolObject("Pool", false, true);
		pool.AddComponent<Pool>().enabled = false;
		Transform pivot = Obj("DiverHome").transform;
		// Half a metre further out than the game's board, so that the handstand, which falls back
		// towards the tower, still clears the pool's near edge.
		pivot.position = board + new Vector3(0, 0, 0.5f);
		Rigidbody rb = Diver(pivot, out BoxCollider col, out GameObject body, out Animator animator, out Transform top, out Transform bottom, out GameObject demolition, out Rigidbody[] pieces);
		Diver_Home diver = rb.gameObject.AddComponent<Diver_Home>();
		diver.rb = rb; diver.col = col; diver.diverBody = body; diver.animator = animator; diver.girlPivot = pivot;
		diver.top = top; diver.bottom = bottom; diver.demolition = demolition; diver.rbs = pieces;
		diver.trails = Many<TrailRenderer>(2, "Trail", rb.transform);
		diver.psBubbles = Obj("Bubbles", rb.transform).AddComponent<ParticleSystem>();
		// This is called once the whole diver hierarchy sits under the pivot.
		gm.diverPrefab = Host.MakePrefab(pivot);
		GameObject camGo = Obj("Main Camera");
		camGo.AddComponent<Camera>();
		gm.cam_cs = camGo.AddComponent<Cam_Home>();
		gm.cam_cs.offset = new Vector3(6, 1, 0);
		gm.levelText = Label("LevelText");
		// The banner starts hidden with its text already set.
		gm.lastAttemptText = Label("Banner", null, "LAST ATTEMPT", false);
		gm.levelUI = Rect("LevelCard", null);
		gm.levelUIIcon = Ui("LevelIcon", gm.levelUI).AddComponent<Image>();
		gm.levelUIIcons = Sprites(6, "LevelIcon");
		gm.levelUIText = Label("LevelCardTitle", gm.levelUI);
		gm.levelUIDescription = Label("LevelCardGoal", gm.levelUI);
		gm.testApp_cs = Obj("TestApp").AddComponent<TestApp>();
		for (int i = 0; i < 2; i++)
		{
			// The home scene's other divers mirror the game's, but they have no index and an empty
			// pieces array.
			Spectator_Home sp = Obj("OtherDiver" + i, null, true, "spectator").AddComponent<Spectator_Home>();
			sp.transform.position = new Vector3(i == 0 ? -4 : 4, 0, 8);
			sp.GM = gm;
			sp.col = Box(sp.gameObject, new Vector3(0, 0.9f, 0), new Vector3(0.5f, 1.8f, 0.4f), true);
			sp.body = Obj("Body", sp.transform);
			sp.rd = sp.body.AddComponent<MeshRenderer>();
			sp.rd.sharedMaterials = new[] { Mat("spectator"), Mat("spectatorSuit") };
			sp.demolition = Obj("Demolition", sp.transform, false);
			sp.rbs = new Rigidbody[0];
		}
	}
}
