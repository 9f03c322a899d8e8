/*
 * Runs one dive attempt from scene load to the result screen, and decides where the player goes
 * next. Awake reads the saved level, sub level, attempts, score and look choices. It then keeps
 * one pool and one location, builds the goal list in PopulateJaggedArrays, and either starts play
 * at once or shows a level card. StartGame slides the menus away and shows the goals. During the
 * dive, ShowStats, ShowAwards and TapToDiveDeeper update the screen. GameOver runs once per
 * attempt: it scores the attempt and saves the level, sub level and attempts that Awake reads the
 * next time it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using BayatGames.SaveGameFree;
using CloudOnce;

public class GM : MonoBehaviour
{
	public Diver diver_cs;

	/// <summary>
	/// Stat labels by stat index: 0 flips, 1 duck, 2 entry, 3 depth, 4 touchdown, 5 duck depth.
	/// ShowGoals, ShowStats and GameOver all assume this order.
	/// </summary>
	public TextMeshProUGUI[] stats;
	public Color purple;
	public Color green;

	public TextMeshProUGUI levelText;
	public TextMeshProUGUI attemptsText;
	/// <summary>
	/// Three goal slots. A level with one goal uses only the middle slot 1, while two or three
	/// goals fill from slot 0. currentValuesText, goalCheckMarks, goalXMarks and psExceedGoal
	/// follow the same slot layout.
	/// </summary>
	public TextMeshPro[] goalsText;
	public TextMeshPro[] currentValuesText;
	public TextMeshProUGUI wellDoneText;
	public TextMeshProUGUI[] awardTexts;
	public TextMeshProUGUI lastAttemptText;
	/// <summary>
	/// Shown and rocked back and forth by GameOver only when every goal is reached.
	/// </summary>
	public Transform[] starBorders;
	public GameObject[] stars;
	public GameObject starsHalfL;
	public GameObject starsHalfR;
	public RectTransform title;
	public RectTransform bottomButtons;
	public RectTransform noadsButton;
	public RectTransform highscoresButton;
	public On_Settings settings_cs;
	public RectTransform bottomButtonsOnGO;
	public RectTransform statsContainer;
	/// <summary>
	/// Attempts per sub level. The saved attempts counter counts down from this value, so the
	/// attempt shown to the player is attemptsMax + 1 - attempts: 10 left shows 1/10, and 1 left
	/// shows 10/10.
	/// </summary>
	int attemptsMax = 10;
	public GameObject[] restartButtons;
	/// <summary>
	/// Pool choices indexed by poolIndex. Awake keeps the chosen one and destroys the rest. Above
	/// level 20 the index reaches up to 10, so at least 11 entries are needed there.
	/// </summary>
	public Transform[] pools;
	public Renderer bgStart;
	public TextMeshProUGUI scoreText;
	public GameObject[] goalCheckMarks;
	public GameObject[] goalXMarks;
	public RectTransform canvas;
	public RectTransform tutorial;
	public RectTransform tutHand;
	public TextMeshProUGUI tutText;
	public Transform goalsArrow;
	public RectTransform levelUI;
	public Image levelUIIcon;
	public Sprite[] levelUIIcons;
	public TextMeshProUGUI levelUIText;
	public TextMeshProUGUI levelUIDescription;
	public RectTransform playButton;
	/// <summary>
	/// Supplies the fixed goal sets tasks1 to tasks5 for sub levels 1 to 5 of level 6.
	/// </summary>
	public Pool pool4_cs;
	/// <summary>
	/// Ring prefabs. Start picks from the first one, two or three depending on the level.
	/// </summary>
	public GameObject[] rings;
	public GameObject bonusText;
	public ParticleSystem psNewLevel;
	public ParticleSystem[] psExceedGoal;
	public ParticleSystem psWin;
	public Material trailColor;
	public RectTransform goUI;
	public TextMeshProUGUI goLabelText;
	public TextMeshProUGUI goScoreText;
	public GameObject[] goButtons;
	public GameObject skipLevelButton;
	public RectTransform skipLevelProgress;
	public GameObject flipSelect;
	public GameObject[] flipCheckmarks;
	public Sprite[] flipSprites;
	public Image flipImage;
	public Transform[] cars;
	/// <summary>
	/// Three scenery sets. Awake activates one by level range and destroys the other two.
	/// </summary>
	public GameObject[] locations;
	public Color[] groundColors;
	public Material groundMat;
	public GameObject buttonShop;
	public Localization loc_cs;
	public GameObject buttonReplayTutorial;
	public GameObject tapDeeper;
	public RectTransform tapProgress;
	public RectTransform tapHand;
	public GameObject pauseButton;
	
	/// <summary>
	/// 1-based diver style read from save data. 2 sets frontFlip, 3 sets handStand, and 0 (never
	/// saved) is turned into 1.
	/// </summary>
	[HideInInspector] public int flipIndex = 1;
	[HideInInspector] public int trailIndex = 1;
	[HideInInspector] public int targetIndex = 1;
	[HideInInspector] public bool gameover;
	[HideInInspector] public int level;
	/// <summary>
	/// Runs 1 to 5 within a level. 6 is a bonus stage, reached only after sub level 5 of an odd
	/// level above 6.
	/// </summary>
	[HideInInspector] public int subLevel;
	[HideInInspector] public Pool pool_cs;
	/// <summary>
	/// Attempts left in the current sub level. Loaded in Awake and decremented once per GameOver.
	/// </summary>
	int attempts;
	/// <summary>
	/// Goals of this attempt, filled by PopulateJaggedArrays. Each holds a task name and a target
	/// value that ShowGoals, ShowStats and GameOver compare against.
	/// </summary>
	[HideInInspector] public Tasks[] goals;
	/// <summary>
	/// Starts from the saved total in Awake. GameOver adds the attempt's points, but writes the
	/// total back to save data only on a level up.
	/// </summary>
	[HideInInspector] public int score;
	/// <summary>
	/// Per stat index, true when that stat belongs to a goal. Recreated by every ShowGoals call.
	/// </summary>
	bool[] statsGoals;
	/// <summary>
	/// Set when award 0 is shown. GameOver then adds 200 points and a line of text.
	/// </summary>
	bool lordOfTheRings;
	[HideInInspector] public bool showTutorial;
	bool isBonusLevel;
	/// <summary>
	/// Set on the first TapToDiveDeeper call. While it stays set, later calls end at once.
	/// </summary>
	[HideInInspector] public bool tapDeeperIsPlaying;
	[HideInInspector] public int maxLevel;
	[HideInInspector] public bool frontFlip;
	[HideInInspector] public bool handStand;
	[HideInInspector] public bool soundIsOn;
	[HideInInspector] public bool vibrateIsOn;
	[HideInInspector] public int scoreTotal;
	[HideInInspector] public int poolIndex;
	/// <summary>
	/// Cached so each pass of the endless car loop reuses one wait object.
	/// </summary>
	WaitForSeconds wait_2 = new WaitForSeconds(2f);
	
	public TestApp testApp_cs;
	public RectTransform ta_button;
	[HideInInspector] public bool isTestApp;
	[HideInInspector] public GameObject ta_clouds;
	[HideInInspector] public GameObject[] ta_otherDivers;
	[HideInInspector] public GameObject[] ta_spectators;
	[HideInInspector] public bool ta_isShowingTestAppUI;

	[HideInInspector] public ABTests abtests_cs;
	/// <summary>
	/// One array per sub level 1 to 5, each holding eight goal-set variants. Built from the
	/// inspector arrays below when the level is a multiple of 6 above 6.
	/// </summary>
	Tasks[][] goals_1;
	Tasks[][] goals_2;
	Tasks[][] goals_3;
	Tasks[][] goals_4;
	Tasks[][] goals_5;
	/// <summary>
	/// Inspector goal sets named by sub level and variant. Before level 13 only variants 7 and 8
	/// (indexes 6 and 7) can be drawn.
	/// </summary>
	public Tasks[] goals_1_1;
	public Tasks[] goals_1_2;
	public Tasks[] goals_1_3;
	public Tasks[] goals_1_4;
	public Tasks[] goals_1_5;
	public Tasks[] goals_1_6;
	public Tasks[] goals_1_7;
	public Tasks[] goals_1_8;
	public Tasks[] goals_2_1;
	public Tasks[] goals_2_2;
	public Tasks[] goals_2_3;
	public Tasks[] goals_2_4;
	public Tasks[] goals_2_5;
	public Tasks[] goals_2_6;
	public Tasks[] goals_2_7;
	public Tasks[] goals_2_8;
	public Tasks[] goals_3_1;
	public Tasks[] goals_3_2;
	public Tasks[] goals_3_3;
	public Tasks[] goals_3_4;
	public Tasks[] goals_3_5;
	public Tasks[] goals_3_6;
	public Tasks[] goals_3_7;
	public Tasks[] goals_3_8;
	public Tasks[] goals_4_1;
	public Tasks[] goals_4_2;
	public Tasks[] goals_4_3;
	public Tasks[] goals_4_4;
	public Tasks[] goals_4_5;
	public Tasks[] goals_4_6;
	public Tasks[] goals_4_7;
	public Tasks[] goals_4_8;
	public Tasks[] goals_5_1;
	public Tasks[] goals_5_2;
	public Tasks[] goals_5_3;
	public Tasks[] goals_5_4;
	public Tasks[] goals_5_5;
	public Tasks[] goals_5_6;
	public Tasks[] goals_5_7;
	public Tasks[] goals_5_8;
	public AudioSource wind;
	public AudioSource jump;
	public AudioSource flip;
	public AudioSource death;
	public AudioSource splashSmall;
	public AudioSource splashBig;
	public AudioSource underwater;
	public AudioSource touchdown;
	public AudioSource street;
	public AudioSource levelUp;
	public AudioSource[] allAudios;

	void Awake()
	{
		// reset timescale
		Time.timeScale = 1f;

		// test app
		isTestApp = SaveGame.Load<bool>("is_test_app");

		// FindGameObjectWithTag returns null when no object has the tag, so the scene needs an
		// object tagged abtests or this line throws.
		abtests_cs = GameObject.FindGameObjectWithTag("abtests").GetComponent<ABTests>();

		// sound
		soundIsOn = SaveGame.Load<bool>("sound_on");
		vibrateIsOn = SaveGame.Load<bool>("vibrate_on");

		// traffic sound
		if (soundIsOn)
		{
			// Starts the street loop at a random point of its clip, so the traffic sound does not
			// begin at the same place on every load.
			street.time = Random.Range(0f, street.clip.length);
			street.Play();
		}
		
		// set language
		loc_cs.StartFromGM();

		// set diver type
		flipIndex = SaveGame.Load<int>("flip");
		if (flipIndex == 2) {
			frontFlip = true;
		}
		else if (flipIndex == 3) {
			handStand = true;
		}
		else if (flipIndex == 0) {
			// A 0 means the style was never saved, so the default 1 is stored for later loads.
			flipIndex = 1;
			SaveGame.Save<int>("flip", 1);
		}
		// Front flip and style 5 both turn the body around and move the diver's parent back 0.15
		// on z.
		if (frontFlip || flipIndex == 5) {
			diver_cs.transform.parent.Translate(0f, 0f, -0.15f);
			diver_cs.diverBody.transform.Rotate(0f, 180f, 0f);
		}
		else if (handStand) {
			// Handstand turns the body upside down, raises it 1.2 and sets the idle hands
			// animation.
			diver_cs.diverBody.transform.Rotate(180f, 0f, 0f);
			diver_cs.diverBody.transform.localPosition = new Vector3(0f, 1.2f, 0f);
			diver_cs.DisableOtherAnimations("");
			diver_cs.animator.SetBool("idleHands", true);
		}


		// set trail
		trailIndex = SaveGame.Load<int>("trail");
		// Trail 0 becomes 1 in memory only, without being saved. Only trails above 1 call
		// SetTrails.
		if (trailIndex == 0) {
			trailIndex = 1;
		}
		else if (trailIndex > 1) {
			diver_cs.SetTrails();
		}

		// set target
		targetIndex = SaveGame.Load<int>("target");
		if (targetIndex == 0) {
			targetIndex = 1;
		}
		

		// set level, attempts and score
		level = SaveGame.Load<int>("level");
		subLevel = SaveGame.Load<int>("sublevel");

		maxLevel = SaveGame.Load<int>("max_level");
        scoreTotal = SaveGame.Load<int>("score");
        // maxLevel keeps the highest level ever loaded, and is saved whenever the current level
        // passes it.
        if (level > maxLevel) {
            SaveGame.Save<int>("max_level", level);
            maxLevel = level;
        }

		attempts = SaveGame.Load<int>("attempts");

		// Because score starts from the saved total, the attempt's points are added on top of it.
		score = scoreTotal;


        // A 0 from save data is treated as unset. Level and sub level fall back to 1, and attempts
        // to a full set of 10.
        if (level == 0) {
            level = 1;
        }
        if (subLevel == 0) {
            subLevel = 1;
        }
		if (attempts == 0) {
			attempts = attemptsMax;
		}


		levelText.text = loc_cs.texts[1] + "\n<size=26>" + level + "-" + subLevel;
		

		// set pool
		if (level == 1 && abtests_cs.AB_noOvershoot) {
			poolIndex = 4;
		}
		else if (abtests_cs.AB_firstDuckDepth && level == 4) {
			poolIndex = 4;
		}
		else if (abtests_cs.AB_firstDuckDepth && level == 5) {
			poolIndex = 0;
		}
        else if (level <= 9) {
            poolIndex = level % 4;
        }
        else if (level <= 20) {
            poolIndex = level % 8;
        }
        else {
            poolIndex = level % 11;
        }
		// Activates the chosen pool before the others are destroyed. The tutorial and depth steps
		// below then move it.
		pool_cs = pools[poolIndex].GetComponent<Pool>();
		pool_cs.gameObject.SetActive(true);
		foreach (Transform pool in pools) {
			if (pool != pools[poolIndex]) {
				Destroy(pool.gameObject);
			}
		}


		attemptsText.text = loc_cs.texts[3] + "\n<size=26>" + (attemptsMax + 1 - attempts) + "/" + attemptsMax;

		// tutorial
		if (level == 1 && subLevel == 1 && !SaveGame.Load<bool>("tutorial_is_shown")) {
            showTutorial = true;
            level = 1;
            subLevel = 3;
			levelText.text = loc_cs.texts[2];
            print("TUTORIAL !!!!!!!!!!!!!!!");
			pool_cs.transform.position += new Vector3(0f, 0f, 2f);
			diver_cs.showTutorial = true;
		}
		else {
			Destroy(tutorial.gameObject);
		}

		// set pool depth
		float poolPosY = -1f;
		if (subLevel == 6) {
			poolPosY = -50f;
		}
		else if (subLevel > 1) {
			poolPosY = -5 * (subLevel - 1);
		}
		pool_cs.transform.position = new Vector3(pool_cs.transform.position.x, poolPosY, pool_cs.transform.position.z);
        

		// Must run after level and sub level are final, including the tutorial override, because
		// the goals are picked from them.
		PopulateJaggedArrays();

		if (level > 1) {
			title.gameObject.SetActive(false);
			
			// Above level 1, the title is hidden and either the flip selector or the shop button
			// appears, depending on the A/B flag.
			if (!abtests_cs.AB_addShop) {
				flipSelect.SetActive(true);
			}
			else {
				buttonShop.SetActive(true);
			}
		}
		else {
			title.gameObject.SetActive(true);
		}

		// GameOver sets show_start_screen when the player moves on to a new level or finishes a
		// bonus stage. When it is unset, play starts at once with zero-length menu tweens. When it
		// is set, the score and level card are shown, and the flag is cleared so only this one
		// load shows the card.
		if (!SaveGame.Load<bool>("show_start_screen")) {
			StartGame(0f);
			ShowLevelNumber();
		}
		else {
			scoreText.text = score + "";
			SaveGame.Save<bool>("show_start_screen", false);
			StartCoroutine (ShowLevelUI());
		}

		// set location
		int locationIndex = Mathf.CeilToInt((float)level/6) % 3;
		if (locationIndex == 2) {
			locations[1].SetActive(true);
			// In test-app mode, a floor colour changed and saved by the test app is kept instead
			// of the location colour.
			if (!isTestApp || isTestApp && !SaveGame.Load<bool>("ta_floor_is_changed")) {
				groundMat.color = groundColors[1];
			}
			StartCoroutine(SpawnCars());
			Destroy(locations[0]);
			Destroy(locations[2]);
		}
		else if (locationIndex == 0) {
			locations[2].SetActive(true);
			if (!isTestApp || !SaveGame.Load<bool>("ta_floor_is_changed")) {
				groundMat.color = groundColors[2];
			}
			Destroy(locations[0]);
			Destroy(locations[1]);
		}
		else {
			locations[0].SetActive(true);
			if (!isTestApp || isTestApp && !SaveGame.Load<bool>("ta_floor_is_changed")) {
				// Levels 1-6 keep the ground material's current colour. Later levels in this set
				// switch to groundColors[0].
				if (level > 6) {
					groundMat.color = groundColors[0];
				}
			}
			Destroy(locations[1]);
			Destroy(locations[2]);
		}

		// wind
		if (subLevel > 4 && soundIsOn) {
			wind.Play();
		}
		
		
		// test app
		if (isTestApp) {
			// In test-app mode the saved test-app settings are applied one frame later. Otherwise
			// the test-app objects are removed.
			StartCoroutine(TestApp());
		}
		else {
			Destroy(testApp_cs.gameObject);
			Destroy(ta_button.gameObject);
		}
	}

	IEnumerator Start()
	{
		// Waits one frame, then adds rings by level: 7-18 use the first prefab, 19-30 one of the
		// first two, and 31 and up one of three. The integer Random.Range excludes its upper
		// bound.
		yield return null;

		// rings
		if (level >= 31) {
			Instantiate(rings[Random.Range(0, 3)]);
		}
		else if (level >= 19) {
			Instantiate(rings[Random.Range(0, 2)]);
		}
		else if (level >= 7) {
			Instantiate(rings[0]);
		}

	}

	IEnumerator TestApp()
	{
		// Waits a frame before the tag lookups below, then applies each saved hide flag and
		// unticks the matching checkbox (0 clouds, 1 diver, 2 other divers, 3 spectators, 4 UI).
		yield return null;

		ta_button.gameObject.SetActive(true);
		ta_clouds = GameObject.FindGameObjectWithTag("clouds");
		ta_otherDivers = GameObject.FindGameObjectsWithTag("spectator");
		ta_spectators = GameObject.FindGameObjectsWithTag("spect");

		// clouds
		if (SaveGame.Load<bool>("ta_hide_clouds")) {
			ta_clouds.SetActive(false);
			testApp_cs.checkBoxes[0].isOn = false;
		}

		// diver
		if (SaveGame.Load<bool>("ta_hide_diver")) {
			diver_cs.diverBody.gameObject.SetActive(false);
			testApp_cs.checkBoxes[1].isOn = false;
		}

		// other divers
		if (SaveGame.Load<bool>("ta_hide_other_divers")) {
			foreach (GameObject ta_otherDiver in ta_otherDivers) {
				ta_otherDiver.SetActive(false);
			}
			testApp_cs.checkBoxes[2].isOn = false;
		}

		// spectators
		if (SaveGame.Load<bool>("ta_hide_spectators")) {
			foreach (GameObject ta_spectator in ta_spectators) {
				ta_spectator.SetActive(false);
			}
			testApp_cs.checkBoxes[3].isOn = false;
		}

		// ui
		if (SaveGame.Load<bool>("ta_hide_ui")) {
			testApp_cs.checkBoxes[4].isOn = false;
		}

		// cam
		if (SaveGame.Load<float>("ta_cam_x") != 0) {
			diver_cs.cam_cs.deltaX = SaveGame.Load<float>("ta_cam_x");
		}
		if (SaveGame.Load<float>("ta_cam_y") != 0) {
			diver_cs.cam_cs.deltaY = SaveGame.Load<float>("ta_cam_y");
		}
		if (SaveGame.Load<float>("ta_cam_z") != 0) {
			diver_cs.cam_cs.deltaZ = SaveGame.Load<float>("ta_cam_z");
		}
		if (SaveGame.Load<float>("ta_cam_fov") != 0) {
			diver_cs.cam_cs.GetComponent<Camera>().fieldOfView = SaveGame.Load<float>("ta_cam_fov");
		}
	}

	IEnumerator SpawnCars()
	{
		// The first two cars start at x=5, already on screen, and leave within 5.5 s, so the road
		// is not empty at load. One lane (z 19-20) drives toward +x, the other (z -6.5 to -5.5)
		// toward -x, both at the pool's height.
		Transform car1 = Instantiate(cars[Random.Range(0, cars.Length)]);
		car1.Rotate(0, 90f, 0);
		car1.position = new Vector3(5, pool_cs.transform.position.y, Random.Range(19f, 20f));
		car1.DOMoveX(60f, 5.5f);
		Destroy(car1.gameObject, 11f);

		Transform car2 = Instantiate(cars[Random.Range(0, cars.Length)]);
		car2.Rotate(0,-90f,0);
		car2.position = new Vector3(5, pool_cs.transform.position.y, Random.Range(-6.5f, -5.5f));
		car2.DOMoveX(-50f, 5.5f);
		Destroy(car2.gameObject, 11f);

		// Every 2 seconds, a new pair enters from the far ends at x=-50 and x=60, crosses in 10-11
		// s, and is destroyed after 11 s. The loop only ends when the coroutine's object goes
		// away.
		while (true) {
			Transform car3 = Instantiate(cars[Random.Range(0, cars.Length)]);
			car3.Rotate(0,90f,0);
			car3.position = new Vector3(-50, pool_cs.transform.position.y, Random.Range(19f, 20f));
            car3.DOMoveX(60f, Random.Range(10f, 11f));
			Destroy(car3.gameObject, 11f);

			Transform car4 = Instantiate(cars[Random.Range(0, cars.Length)]);
			car4.Rotate(0, -90f, 0);
			car4.position = new Vector3(60, pool_cs.transform.position.y, Random.Range(-6.5f, -5.5f));
			car4.DOMoveX(-50f, Random.Range(10f, 11f));
			Destroy(car4.gameObject, 11f);

			yield return wait_2;
		}

	}


	/// <summary>
	/// _index is 1-based. Every other checkmark is turned off, and the chosen one is left as it is.
	/// </summary>
	public void SetFlipCheckmark(int _index)
	{
		for (int i = 0; i < flipCheckmarks.Length; i++) {
			if (i != _index - 1) {
				flipCheckmarks[i].SetActive(false);
			}
		}
	}



	/// <summary>
	/// Shows one message with the same fade: 1 s in, a 1 s hold, 1 s out, then it is deactivated.
	/// The message is "last attempt" when one attempt is left. On a fresh sub level it is the stage
	/// label, or the bonus text for sub level 6. Otherwise it is the attempt counter.
	/// </summary>
	void ShowLevelNumber()
	{
		// dont show level number when the tutorial should be shown
		if (showTutorial) {
			return;
		}

		// at last attempt of each level show "last attempt"
		if (attempts == 1) {
			lastAttemptText.text = loc_cs.texts[4];
			lastAttemptText.gameObject.SetActive(true);
			lastAttemptText.DOFade(1f, 1f).OnComplete(() => {
				lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() => {
					lastAttemptText.gameObject.SetActive(false);
				});
			});
			return;
		}

		// at first attempt of each level show "stage 1-1"
		if (attempts == attemptsMax) {
			if (subLevel == 6) {
				lastAttemptText.text = loc_cs.texts[6];
			}
			else {
				lastAttemptText.text = loc_cs.texts[1] + "   " + level + "-" + subLevel;
			}
			lastAttemptText.gameObject.SetActive(true);
			lastAttemptText.DOFade(1f, 1f).OnComplete(() => {
				lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() => {
					lastAttemptText.gameObject.SetActive(false);
				});
			});
			return;
		}

		// show attempts number
		lastAttemptText.text = loc_cs.texts[5] + "   " + (attemptsMax + 1 - attempts) + "/" + attemptsMax;
		lastAttemptText.gameObject.SetActive(true);
		lastAttemptText.DOFade(1f, 1f).OnComplete(() => {
			lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() => {
				lastAttemptText.gameObject.SetActive(false);
			});
		});
	}

	IEnumerator ShowLevelUI()
	{
		// cross promo
		if (!isTestApp) {
			// The cross-promo is skipped in test-app mode. StartGame hides it again.
			VoodooSauce.ShowCrossPromo();
		}

		// new level ui when subLevel is 1
		if (subLevel == 1 && level != 1) {

			// Computes (level - 1) % 6 for the previous level's icon. For example, level 7 gives 7
			// % 6 = 1, then 0 (level 6's icon). Level 12 gives 0, then 5 (level 11's icon).
			int localLevel = level % 6;
			localLevel = localLevel == 0 ? 5 : localLevel - 1;
			string levelUIDescriptionText = "";
			

			playButton.gameObject.SetActive(false);
			if (soundIsOn) {
				levelUp.Play();
			}
			levelUIIcon.sprite = levelUIIcons[localLevel];
			// Remainders 1-5 and 0 map to texts 12-17. This is the same order as the goal themes
			// chosen from level % 6 in PopulateJaggedArrays.
			if (localLevel == 1) {
				levelUIDescriptionText = loc_cs.texts[12];
			}
			else if (localLevel == 2) {
				levelUIDescriptionText = loc_cs.texts[13];
			}
			else if (localLevel == 3) {
				levelUIDescriptionText = loc_cs.texts[14];
			}
			else if (localLevel == 4) {
				levelUIDescriptionText = loc_cs.texts[15];
			}
			else if (localLevel == 5) {
				levelUIDescriptionText = loc_cs.texts[16];
			}
			else if (localLevel == 0) {
				levelUIDescriptionText = loc_cs.texts[17];
			}
			levelUIText.text = loc_cs.texts[1] + " " + (level - 1);
			levelUIDescription.text = levelUIDescriptionText;

			// The first card is held 1 s and shrunk over 0.5 s. The icon and texts are swapped
			// only after it has disappeared.
			yield return new WaitForSeconds(1f);
			levelUI.DOScale(Vector3.zero, 0.5f);
			yield return new WaitForSeconds(0.5f);
			levelUIIcon.sprite = levelUIIcons[level % 6];
			if (level % 6 == 1) {
				levelUIDescriptionText = loc_cs.texts[12];
			}
			else if (level % 6 == 2) {
				levelUIDescriptionText = loc_cs.texts[13];
			}
			else if (level % 6 == 3) {
				levelUIDescriptionText = loc_cs.texts[14];
			}
			else if (level % 6 == 4) {
				levelUIDescriptionText = loc_cs.texts[15];
			}
			else if (level % 6 == 5) {
				levelUIDescriptionText = loc_cs.texts[16];
			}
			else if (level % 6 == 0) {
				levelUIDescriptionText = loc_cs.texts[17];
			}
			levelUIText.text = loc_cs.texts[1] + " " + level;
			levelUIDescription.text = levelUIDescriptionText;
			levelUI.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).OnComplete(() => {
				playButton.localScale = Vector3.zero;
				playButton.gameObject.SetActive(true);
				playButton.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce);
			});

			// The bonus label appears on odd levels above 6. These are the levels that get a sub
			// level 6 in GameOver.
			if (level > 6 && level % 2 != 0) {
				bonusText.SetActive(true);
			}

			psNewLevel.Play();
			// LevelUpOnRewardVideoFinished checks psNewLevel for null because of this delayed
			// destroy.
			Destroy(psNewLevel.gameObject, 5f);
		}
		// level ui when subLevel is not 1
		else {
			// For sub levels 2-5, or for level 1, the card for the current level is shown without
			// the transition.
			string levelUIDescriptionText = "";

			levelUIIcon.sprite = levelUIIcons[level % 6];
			if (level % 6 == 1) {
				levelUIDescriptionText = loc_cs.texts[12];
			}
			else if (level % 6 == 2) {
				levelUIDescriptionText = loc_cs.texts[13];
			}
			else if (level % 6 == 3) {
				levelUIDescriptionText = loc_cs.texts[14];
			}
			else if (level % 6 == 4) {
				levelUIDescriptionText = loc_cs.texts[15];
			}
			else if (level % 6 == 5) {
				levelUIDescriptionText = loc_cs.texts[16];
			}
			else if (level % 6 == 0) {
				levelUIDescriptionText = loc_cs.texts[17];
			}
			levelUIText.text = loc_cs.texts[1] + " " + level;
			levelUIDescription.text = levelUIDescriptionText;

			if (level > 6 && level % 2 != 0) {
				bonusText.SetActive(true);
			}
		}
	}


	/// <summary>
	/// _delay is the length of the menu slide-out (0 when called from Awake). The completion of the
	/// bottomButtons tween is what lets the diver update, shows the goals and level number, and
	/// destroys the start-screen objects, so none of these happen before the slide ends.
	/// </summary>
	public void StartGame(float _delay)
	{
		if (isTestApp) {
			ta_button.Find("Image").GetComponent<Image>().DOFade(0f, 0f);

			if (SaveGame.Load<bool>("ta_hide_ui")) {
				testApp_cs.HideUI(false);
			}
		}

		VoodooSauce.OnGameStarted();
		VoodooSauce.HideCrossPromo();

		// During the tutorial, the tutorial panel appears instead of the stats column and pause
		// button.
		if (!showTutorial) {
			ShowStatsContainer();
            pauseButton.SetActive(true);
		}
		else {
			tutorial.gameObject.SetActive(true);
		}

		if (level == 1) {
			// On 1-1 and 1-2, an arrow points at the goals for 6 yoyo moves of 0.75 s each, then
			// is destroyed.
			if (subLevel == 1 || subLevel == 2) {
				goalsArrow.gameObject.SetActive(true);
				goalsArrow.DOLocalMoveX(-0.15f, 0.75f).SetEase(Ease.InOutSine).SetLoops(6, LoopType.Yoyo).OnComplete(() => {
					Destroy(goalsArrow.gameObject);
				});
			}
		}
		

		// Removes the start-screen score display together with its parent.
		Destroy(scoreText.gameObject.transform.parent.gameObject);

		bgStart.material.DOFade(0f, 0.75f);

		buttonShop.SetActive(false);
		title.DOAnchorPosY(800f, _delay);
		levelUI.DOAnchorPosY(800f, _delay);
		bottomButtons.DOAnchorPosY(-400f, _delay).OnComplete(() => {
			diver_cs.dontUpdate = false;
			ShowGoals();
			ShowLevelNumber();
			Destroy(bgStart.gameObject);
			Destroy(levelUI.gameObject);
			Destroy(playButton.gameObject);
		});
		playButton.DOAnchorPosY(-400f, _delay);
		noadsButton.DOAnchorPosY(-400f, _delay);
		highscoresButton.DOAnchorPosY(-400f, _delay);

		StartCoroutine(settings_cs.Collapse());		
	}

	public void CollapseSettings()
	{
		StartCoroutine(settings_cs.Collapse());
	}

	void ShowGoals()
	{
		// dont show goals if user is in tutorial
		if (showTutorial) {
			return;
		}

		// level with 1 goal
		if (goals.Length == 1) {
			string unitText = "";
			if (goals[0].taskName == "entry") {
				unitText = "/10";
			}
			else if (goals[0].taskName == "depth") {
				unitText = "m";
			}
			else if (goals[0].taskName == "duckDepth") {
				unitText = "m";
			}
			goalsText[1].gameObject.SetActive(true);
			goalsText[1].text = FormatGoalName(goals[0].taskName).ToUpper() + "\n<size=5.5>" + goals[0].taskTargetValue + unitText;
		}
		// else = level with 2 or 3 goals
		else {
			for (int i = 0; i < goals.Length; i++) {
				string unitText = "";
				if (goals[i].taskName == "entry") {
					unitText = "/10";
				}
				else if (goals[i].taskName == "depth") {
					unitText = "m";
				}
				else if (goals[i].taskName == "duckDepth") {
					unitText = "m";
				}
				goalsText[i].gameObject.SetActive(true);
				goalsText[i].text = FormatGoalName(goals[i].taskName).ToUpper() + "\n<size=5.5>" + goals[i].taskTargetValue + unitText;
			}
		}

		// With two goals, both slots move slightly right, since the third slot is empty.
		if (goals.Length == 2) {
			goalsText[0].transform.localPosition += new Vector3(0.051f, 0f, 0f);
			goalsText[1].transform.localPosition += new Vector3(0.06f, 0f, 0f);
		}


		// set colors of stats according to active goals
		statsGoals = new bool[stats.Length];
		for (int i = 0; i < goals.Length; i++) {
			if (goals[i].taskName == "flips") {
				statsGoals[0] = true;
				stats[0].color = purple;
			}
			else if (goals[i].taskName == "duck") {
				statsGoals[1] = true;
				stats[1].color = purple;
			}
			else if (goals[i].taskName == "entry") {
				statsGoals[2] = true;
				stats[2].color = purple;
			}
			else if (goals[i].taskName == "depth") {
				statsGoals[3] = true;
				stats[3].color = purple;
			}
			else if (goals[i].taskName == "touchdown") {
				statsGoals[4] = true;
				stats[4].color = purple;
			}
			else if (goals[i].taskName == "duckDepth") {
				statsGoals[5] = true;
				stats[5].color = purple;
			}
		}
	}

	/// <summary>
	/// Turns a task name into its localized label, using the same text indexes as the level card.
	/// An unknown name is returned unchanged.
	/// </summary>
	string FormatGoalName(string _name)
	{
		if (_name == "depth") {
			_name = loc_cs.texts[12];
		}
		else if (_name == "flips") {
			_name = loc_cs.texts[13];
		}
		else if (_name == "duck") {
			_name = loc_cs.texts[14];
		}
		else if (_name == "entry") {
			_name = loc_cs.texts[15];
		}
		else if (_name == "duckDepth") {
			_name = loc_cs.texts[16];
		}
		else if (_name == "touchdown") {
			_name = loc_cs.texts[19];
		}
		return _name;
	}

	public void ShowAwards(int _index)
	{
		// The award text starts at three times its size, bounces to normal size while tilting -12°
		// over 0.75 s, then drifts up 1100 units over 2.75 s.
		awardTexts[_index].transform.localScale = Vector3.one * 3f;
		awardTexts[_index].gameObject.SetActive(true);
		awardTexts[_index].rectTransform.DOScale(Vector3.one, 0.75f).SetEase(Ease.OutBounce);
		awardTexts[_index].rectTransform.DORotate(new Vector3(0f, 0f, -12f), 0.75f).OnComplete(() => {
			awardTexts[_index].rectTransform.DOAnchorPosY(awardTexts[_index].rectTransform.anchoredPosition.y + 1100f, 2.75f);
		});
		// Award 0 is what sets lordOfTheRings for GameOver's +200. GameOver shows award 4 for a
		// first-try level up.
		if (_index == 0) {
			lordOfTheRings = true;
		}

		if (vibrateIsOn) {
			// Devices that support haptic feedback get an impact type chosen by award index. Other
			// devices get one generic vibration for every award.
			if (iOSHapticFeedback.Instance.IsSupported ()) {
				
				if (_index == 0) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
				}
				if (_index == 1) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
				}
				else if (_index == 2) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
				}
				else if (_index == 3) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);
				}
				else if (_index == 5) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);
				}
				else if (_index == 6) {
					iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactLight);
				}

			} else {
				Handheld.Vibrate();
			}
		}
	}

	public IEnumerator TapToDiveDeeper()
	{
		// Runs at most once while tapDeeperIsPlaying is set. That flag is only ever set, so later
		// calls end here.
		if (tapDeeperIsPlaying) {
			yield break;
		}

		tapDeeperIsPlaying = true;
		tapDeeper.SetActive(true);
		// Opens a 2 s window in which the diver accepts taps. The bar shrinking to zero closes the
		// window, and the hand animation loops without end.
		diver_cs.canTapToDiveDeeper = true;

		tapHand.DOAnchorPos(new Vector2(85f, 10f), 0.15f).SetLoops(-1, LoopType.Yoyo);
		tapProgress.DOScaleX(0f, 2f).OnComplete(() => {
			diver_cs.canTapToDiveDeeper = false;
			tapDeeper.SetActive(false);
		});
		

		// Also closes the window as soon as the attempt ends, even if the bar has not run out.
		while (!gameover)
		{
			yield return null;
		}
		diver_cs.canTapToDiveDeeper = false;
		tapDeeper.SetActive(false);
	}

	public void ShowStatsContainer()
	{
		statsContainer.DOAnchorPosX(-65.6f, 1f).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// Writes the stat label, then for each goal on this stat writes the value to that goal's slot,
	/// and turns both green once the value reaches the target.
	/// </summary>
	public void ShowStats(int _index, float _value)
	{
		if (_index == 0) {
			stats[_index].text = "FLIPS\n<size=36>" + _value;
		}
		else if (_index == 1) {
			stats[_index].text = "DUCK\n<size=36>" + _value;
		}
		else if (_index == 2) {
			stats[_index].text = "ENTRY\n<size=36>" + _value + "/10";
		}
		else if (_index == 3) {
			stats[_index].text = "DEPTH\n<size=36>" + _value + "m";
		}
		else if (_index == 4) {
			stats[_index].text = "TOUCH\nDOWN\n<size=36>" + _value;
		}
		else if (_index == 5) {
			stats[_index].text = "DUCK\nDEPTH\n<size=36>" + _value + "m";
		}
		
		// Matches the slot layout of ShowGoals: a single goal sits in slot 1, so its index is
		// shifted by 1.
		int localIndex = goals.Length == 1 ? 1 : 0;
		for (int i = 0; i < goals.Length; i++) {
			if (goals[i].taskName == "flips" && _index == 0) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
					// Exceeding a goal by a set margin starts that slot's particles: flips by 1.5,
					// entry by 3, depth by 10, duck depth by more than 5. For example, a depth
					// target of 12 reached with 22 gives exactly 10 and fires.
					if (abtests_cs.AB_rewardingAnimationScore && _value - goals[i].taskTargetValue >= 1.5f) {
						psExceedGoal[i + localIndex].gameObject.SetActive(true);
					}
				}
				currentValuesText[i + localIndex].text = _value + "";
			}
			else if (goals[i].taskName == "duck" && _index == 1) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
				}
				currentValuesText[i + localIndex].text ="" + _value;
			}
			else if (goals[i].taskName == "entry" && _index == 2) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
					if (abtests_cs.AB_rewardingAnimationScore && _value - goals[i].taskTargetValue >= 3f) {
						psExceedGoal[i + localIndex].gameObject.SetActive(true);
					}
				}
				currentValuesText[i + localIndex].text ="" + _value + "/10";
			}
			else if (goals[i].taskName == "depth" && _index == 3) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
					if (abtests_cs.AB_rewardingAnimationScore && _value - goals[i].taskTargetValue >= 10f) {
						psExceedGoal[i + localIndex].gameObject.SetActive(true);
					}
				}
				currentValuesText[i + localIndex].text ="" + _value + "m";
			}
			else if (goals[i].taskName == "touchdown" && _index == 4) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
				}
				currentValuesText[i + localIndex].text =""+ _value;
			}
			else if (goals[i].taskName == "duckDepth" && _index == 5) {
				if (_value >= goals[i].taskTargetValue) {
					stats[_index].color = green;
					currentValuesText[i + localIndex].color = green;
					if (abtests_cs.AB_rewardingAnimationScore && _value - goals[i].taskTargetValue > 5) {
						psExceedGoal[i + localIndex].gameObject.SetActive(true);
					}
				}
				currentValuesText[i + localIndex].text ="" + _value + "m";
			}
		}

		// show currentValue gameobjects on first call
		if (!currentValuesText[0].gameObject.activeSelf) {
			foreach (var item in currentValuesText) {
				item.gameObject.SetActive(true);
			}
		}
		
	}


	public IEnumerator GameOver(int _index)
	{
        // return when this function was already called
		if (gameover) {
			yield break;
		}

		// show stats on left site
		foreach (var item in stats) {
			item.gameObject.SetActive(true);
		}
		gameover = true;

		// Entries default to false, so any _index other than 1 fails every goal.
		bool[] levelGoals = new bool[goals.Length];

		// if pool hits the ground
		if (_index == 1) {
			// check if goals are reached and set bool to true
			for (int i = 0; i < goals.Length; i++) {
				if (goals[i].taskName == "flips") {
					if (diver_cs.flipCount >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
				else if (goals[i].taskName == "duck") {
					if (diver_cs.ducksHit >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
				else if (goals[i].taskName == "entry") {
					if (diver_cs.entryScore >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
				else if (goals[i].taskName == "depth") {
					// Diver depth is negative below the surface, so it is negated. A depth of -12
					// against a target of 10 gives 12 ≥ 10, so the goal is met.
					if (-diver_cs.depth >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
				else if (goals[i].taskName == "touchdown") {
					if (diver_cs.touchdown >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
				else if (goals[i].taskName == "duckDepth") {
					// Looks up the duck by its object name "Duck" and negates its depth in the
					// same way.
					if (-GameObject.Find("Duck").GetComponent<Duck>().depth >= goals[i].taskTargetValue) {
						levelGoals[i] = true;
					}
					else {
						levelGoals[i] = false;
					}
				}
			}
		}


		// show checkmarks & xmarks
		if (levelGoals.Length == 1) {
			if (levelGoals[0]) {
				goalsText[1].color = green;
				goalCheckMarks[1].SetActive(true);
			}
			else {
				goalXMarks[1].SetActive(true);
			}
		}
		else if (levelGoals.Length == 2) {
			if (levelGoals[0] && levelGoals[1]) {
				goalsText[0].color = green;
				goalsText[1].color = green;
				goalCheckMarks[0].SetActive(true);
				goalCheckMarks[1].SetActive(true);
			}
			else if (levelGoals[0] && !levelGoals[1]) {
				goalsText[0].color = green;
				goalCheckMarks[0].SetActive(true);
				goalXMarks[1].SetActive(true);
			}
			else if (!levelGoals[0] && levelGoals[1]) {
				goalsText[1].color = green;
				goalXMarks[0].SetActive(true);
				goalCheckMarks[1].SetActive(true);
			}
			else if (!levelGoals[0] && !levelGoals[1]) {
				goalXMarks[0].SetActive(true);
				goalXMarks[1].SetActive(true);
			}
		}
		else if (levelGoals.Length == 3) {
			for (int i = 0; i < levelGoals.Length; i++) {
				if (levelGoals[i]) {
					goalsText[i].color = green;
					goalCheckMarks[i].SetActive(true);
				}
				else {
					goalXMarks[i].SetActive(true);
				}
			}
		}

		// rotate star borders
		foreach (var item in starBorders) {
			// Each star border rocks -20° around the local x axis with a random start delay,
			// looping without end.
			item.DOLocalRotate(transform.right * -20f, 1f, RotateMode.LocalAxisAdd).SetDelay(Random.value).SetLoops(-1, LoopType.Yoyo);
		}
		

		// after target goal is reached
		attempts--;

		// True only when every goal is met. An empty goal list would also count as reached.
		bool goalReached = true;
		foreach (bool _bool in levelGoals) {
			goalReached &= _bool;
		}


		// award 1
		int firstTryAwardScore = 0;
		if (goalReached) {
			if (abtests_cs.AB_changeDiverColorOnWin) {
				diver_cs.body_rd.materials[0].DOColor(Color.green, 2f);
			}

			if (abtests_cs.AB_particlesOnFinish) {
				psWin.gameObject.SetActive(true);
			}

            // A full set of 10 becomes 9 after the decrement, which marks the first try. That
            // attempt earns 50 points and award 4.
            if (attempts == attemptsMax -1) {
				firstTryAwardScore = 50;
                ShowAwards(4);
            }
            foreach (Transform starBorder in starBorders) {
				starBorder.gameObject.SetActive(true);
			}


			// level up
			if (!showTutorial) {
				if (subLevel < 5 || subLevel == 5 && level > 6 && level % 2 != 0) {
					SaveGame.Save<int>("sublevel", subLevel + 1);
				}
				else {
					SaveGame.Save<int>("level", level + 1);
					SaveGame.Save<int>("sublevel", 1);
				}
				SaveGame.Save<int>("attempts", attemptsMax);
				SaveGame.Save<int>("show_ring", -1);
			}
			else {
				SaveGame.Save<bool>("tutorial_is_shown", true);
			}
		}
		// level down
		else if (attempts == 0) {
			// Losing all attempts at sub level 1 goes back to the previous level's sub level 5. At
			// level 1, sub level 1 only the attempts are reset; so does the tutorial, which runs at
			// 1-1 with its sub level set to 3.
			if (subLevel > 1 && !showTutorial) {
				// Sub levels 2-6 drop by one, so a failed bonus stage returns to sub level 5.
				SaveGame.Save<int>("sublevel", subLevel - 1);
			}
			else {
				if (level > 1) {
					SaveGame.Save<int>("level", level - 1);
					SaveGame.Save<int>("sublevel", 5);
				}
			}
			SaveGame.Save<int>("attempts", attemptsMax);
			SaveGame.Save<int>("show_ring", -1);
		}
		// new attempt
		else {
			// Otherwise only the reduced attempt count is saved, and level and sub level stay the
			// same.
			SaveGame.Save<int>("attempts", attempts);
		}

		// Moves the stats column to the top centre and widens it to 500 for the result screen.
		statsContainer.DOAnchorMin(new Vector2(0.5f, 1f), 0.75f);
		statsContainer.DOAnchorMax(new Vector2(0.5f, 1f), 0.75f);
		statsContainer.DOAnchorPosX(0f, 0.75f);
		statsContainer.DOSizeDelta(new Vector2(500f, statsContainer.sizeDelta.y), 0.75f);

		// depth stat was reached?
		if (-diver_cs.depth > 0) {
			TextMeshProUGUI newStatText = Instantiate(stats[3], stats[3].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n<size=36><color=yellow>+" + (diver_cs.depth * -1);
		}
		// flip stat
		if (diver_cs.flipCount > 0) {
			TextMeshProUGUI newStatText = Instantiate(stats[0], stats[0].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n<size=36><color=yellow>+" + (diver_cs.flipCount * 10);
		}
		// entry stat
		if (diver_cs.entryScore > 0) {
			TextMeshProUGUI newStatText = Instantiate(stats[2], stats[2].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n<size=36><color=yellow>+" + (diver_cs.entryScore * 10);
		}
		// Touchdown stat
		if (diver_cs.touchdown > 0) {
            TextMeshProUGUI newStatText = Instantiate(stats[4], stats[4].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n\n<size=36><color=yellow>+" + (diver_cs.touchdown * 100);
		}
		// Duck stat
		if (diver_cs.ducksHit > 0) {
			TextMeshProUGUI newStatText = Instantiate(stats[1], stats[1].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n<size=36><color=yellow>+" + (diver_cs.ducksHit * 10);
		}
		// Duck Depth stat
		if (-diver_cs.duck_cs.depth > 0) {
			TextMeshProUGUI newStatText = Instantiate(stats[5], stats[5].rectTransform.parent);
			newStatText.rectTransform.DOAnchorPosX(120f, 0f);
			newStatText.text = "\n\n<size=36><color=yellow>+" + (diver_cs.duck_cs.depth * -10);
		}
		
		// awards added to score
        int scoreFinished = (int)((diver_cs.depth * -1 +
		                      diver_cs.flipCount * 10 +
		                      diver_cs.entryScore * 10 +
		                      diver_cs.touchdown * 100 +
		                      diver_cs.ducksHit * 10 +
		                      diver_cs.duck_cs.depth * -10 + (lordOfTheRings ? 200 : 0)) +
		                     firstTryAwardScore + (diver_cs.ducksHitPerfect*50));
        score += scoreFinished;

		string lordOfTheRingsText = lordOfTheRings ? "<color=#00FF00>LORD OF\nTHE RINGS\n\n+200</color>\n\n\n" : "";

		// on attempt finished
		wellDoneText.gameObject.SetActive(true);
		// Three outcomes, in this order: level up, level down on the last attempt, or try again.
		// Each enables its own restart button, 0 to 2.
		if (goalReached) {
			wellDoneText.text = "<color=#00FF00>LEVEL UP!</color>\n\n<size=50%>" + lordOfTheRingsText + "SCORE\n\n+" + scoreFinished + "\n\n\nTOTAL\n\n" + score;
			restartButtons[0].SetActive(true);
		}
		else if (attempts == 0) {
			wellDoneText.text = "<color=#FF0073>LEVEL DOWN</color>\n\n<size=50%>" + lordOfTheRingsText + "SCORE\n\n+" + scoreFinished + "\n\n\nTOTAL\n\n" + score;
			restartButtons[1].SetActive(true);
		}
		else {
			wellDoneText.text = "TRY AGAIN\n\n<size=50%>" + lordOfTheRingsText + "SCORE\n\n+" + scoreFinished + "\n\n\nTOTAL\n\n" + score;
			restartButtons[2].SetActive(true);
		}

		goUI.DOAnchorPosY(390f, 0.75f).SetEase(Ease.OutBounce);
		bottomButtonsOnGO.gameObject.SetActive(true);
		if (goalReached) {
			goScoreText.gameObject.SetActive(true);
			goScoreText.text = "+" + scoreFinished;
			goButtons[0].SetActive(true);
			// Only a level up saves the total and submits it to the leaderboard. Points from other
			// outcomes stay in memory only.
			SaveGame.Save<int>("score", score);
			Leaderboards.purpleDiverHighscores.SubmitScore(score);
			// The start screen is flagged in the same cases where the progression above moves to a
			// new level: sub level 5 of an even level above 6, sub level 5 of any level up to 6,
			// or the bonus sub level 6.
			if (subLevel == 5 && level > 6 && level % 2 == 0 || subLevel == 5 && level <= 6) {
				SaveGame.Save<bool>("show_start_screen", true);
			}
			else if (subLevel == 6) {
				SaveGame.Save<bool>("show_start_screen", true);
			}
		}
		else if (attempts == 0) {
			goLabelText.color = purple;
			goLabelText.text = loc_cs.texts[22];
			goButtons[1].SetActive(true);
		}
		else {
			goLabelText.color = purple;
			goLabelText.text = loc_cs.texts[23];
			goButtons[2].SetActive(true);
		}

		VoodooSauce.OnGameFinished(score);

		// skip level
		if (!goalReached && level > 1 && Time.time > 30f && VoodooSauce.IsRewardedVideoAvailable()) {
			float skipDurationCalibrated = abtests_cs.AB_skipDuration ? 10f : 2.5f;
			skipLevelButton.GetComponent<On_SkipLevel>().skipDuration = skipDurationCalibrated;
			skipLevelButton.SetActive(true);
		}

		// replay tutorial
		if (abtests_cs.AB_replayTutorial && level == 1 && subLevel <= 2) {
			buttonReplayTutorial.SetActive(true);
		}

        // Waits one frame, then saves the test-app floor and camera settings. Zero camera values
        // are not saved, so TestApp treats them as unset.
        yield return null;

		// save some test app data
		if (isTestApp) {
			if (!SaveGame.Load<bool>("ta_floor_is_changed")) {
				SaveGame.Save<bool>("ta_floor_is_changed", testApp_cs.floorMatIsChanged);
			}
			if (testApp_cs.xValue != 0) {
				SaveGame.Save<float>("ta_cam_x", testApp_cs.xValue);
			}
			if (testApp_cs.yValue != 0) {
				SaveGame.Save<float>("ta_cam_y", testApp_cs.yValue);
			}
			if (testApp_cs.zValue != 0) {
				SaveGame.Save<float>("ta_cam_z", testApp_cs.zValue);
			}
			if (testApp_cs.fovValue != 0) {
				SaveGame.Save<float>("ta_cam_fov", testApp_cs.fovValue);
			}
		}
	}



	/// <summary>
	/// Grants a level up without a reached goal. It uses the same next-stage rule and start-screen
	/// cases as GameOver, but adds no score and gives no first-try award.
	/// </summary>
	public void LevelUpOnRewardVideoFinished()
	{
		goLabelText.text = loc_cs.texts[21];
		goLabelText.color = green;
		goButtons[0].SetActive(true);
		goButtons[1].SetActive(false);
		goButtons[2].SetActive(false);

		if (subLevel == 5 && level > 6 && level % 2 == 0 || subLevel == 5 && level <= 6) {
			SaveGame.Save<bool>("show_start_screen", true);
		}
		else if (subLevel == 6) {
			SaveGame.Save<bool>("show_start_screen", true);
		}
		
		// The level card destroys psNewLevel 5 seconds after it shows.
		if (psNewLevel != null) {
			psNewLevel.Play();
		}

		if (soundIsOn) {
			levelUp.Play();
		}

		// The first branch also saves the level, which is unchanged, so the saved level matches
		// the in-memory one even if it was never saved before.
		if (subLevel < 5 || subLevel == 5 && level > 6 && level % 2 != 0) {
			SaveGame.Save<int>("level", level);
			SaveGame.Save<int>("sublevel", subLevel + 1);
		}
		else {
			SaveGame.Save<int>("level", level + 1);
			SaveGame.Save<int>("sublevel", 1);
		}
		SaveGame.Save<int>("attempts", attemptsMax);
		SaveGame.Save<int>("show_ring", -1);
	}


	/// <summary>
	/// Sets goals from level and sub level. A bonus stage gets one fixed goal. Otherwise level % 6
	/// picks the theme: 1 depth, 2 flips, 3 duck, 4 entry, 5 duck depth, and 0 a preset multi-goal
	/// set.
	/// </summary>
	void PopulateJaggedArrays()
	{
		// bonus levels
		if (subLevel == 6) {
			Tasks goal = new Tasks();
            // Bonus stages occur only on odd levels above 6. Below level 13 they ask for a depth
            // of 8 + level (level 7 needs 15 m). From level 13 on, they ask for one touchdown.
            if (level < 13) {
				goal.taskName = "depth";
				goal.taskTargetValue = 8 + level;
			}
			else {
				goal.taskName = "touchdown";
				goal.taskTargetValue = 1;
			}
			goals = new Tasks[] { goal };
			return;
		}

		Tasks[][] goalsTaskList = null;
		float targetValue = 0;

		// single duck dive deeper
		if (level % 6 == 1) {
			Tasks goal = new Tasks();
			goal.taskName = "depth";
			// Targets are saved per stage under a "level-subLevel_task_value" key. Retries and
			// later loads of the same stage therefore keep the first random target.
			if (SaveGame.Exists(level + "-" + subLevel + "_task_value")) {
				goal.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
			}
			else {
				// first level, but no tutorial
				if (level == 1) {
					if (subLevel == 1) {
						targetValue = 2f;
					}
					else if (subLevel == 2) {
						// The integer Random.Range excludes its upper bound, so (3, 5) gives 3 or
						// 4.
						targetValue = Random.Range(3, 5);
					}
					else if (subLevel == 3) {
						targetValue = Random.Range(4, 6);
					}
					else if (subLevel == 4) {
						targetValue = Random.Range(5, 9);
					}
					else if (subLevel == 5) {
						targetValue = Random.Range(8, 13);
					}
				}
				// all other levels
				else {
					if (subLevel == 1) {
						targetValue = Random.Range(2, 4);
					}
					else if (subLevel == 2) {
						targetValue = Random.Range(7, 12);
					}
					else if (subLevel == 3) {
						targetValue = Random.Range(10, 16);
					}
					else if (subLevel == 4) {
						targetValue = Random.Range(12, 21);
					}
					else if (subLevel == 5) {
						targetValue = Random.Range(15, 26);
					}
				}
				goal.taskTargetValue = targetValue;
				SaveGame.Save<float>(level + "-" + subLevel + "_task_value", targetValue);
			}
			goals = new Tasks[] { goal };
		}


		// single flip
		else if (level % 6 == 2) {
			Tasks goal = new Tasks();
			goal.taskName = "flips";
			if (SaveGame.Exists(level + "-" + subLevel + "_task_value")) {
				goal.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
			}
			else {
				// first level but no tutorial
				if (level == 2) {
					if (subLevel == 1) {
						targetValue = 1f;
					}
					else if (subLevel == 2) {
						targetValue = 2f;
					}
					else if (subLevel == 3) {
						targetValue = 2f;
					}
					else if (subLevel == 4) {
						targetValue = 3f;
					}
					else if (subLevel == 5) {
						targetValue = 4f;
					}
				}
				else {
					if (subLevel == 1) {
						targetValue = Random.Range(1, 3);
					}
					else if (subLevel == 2) {
						targetValue = Random.Range(2, 4);
					}
					else if (subLevel == 3) {
						targetValue = Random.Range(2, 4);
					}
					else if (subLevel == 4) {
						targetValue = Random.Range(3, 5);
					}
					else if (subLevel == 5) {
						targetValue = Random.Range(4, 6);
					}
				}
				// Flip targets are stored at half the drawn value. For example, Random.Range(2, 4)
				// gives 2 or 3, which becomes a target of 1 or 1.5. Level 2's fixed values are
				// halved too, so sub level 1 needs 0.5.
				goal.taskTargetValue = targetValue * 0.5f;
				SaveGame.Save<float>(level + "-" + subLevel + "_task_value", targetValue * 0.5f);
			}
			goals = new Tasks[] { goal };
		}


		// single duck
		else if (level % 6 == 3) {
			Tasks goal = new Tasks();
			goal.taskName = "duck";
			// The duck theme always asks for one duck, and its target is not saved.
			goal.taskTargetValue = 1;
			goals = new Tasks[] { goal };
		}


		// single entry
		else if (level % 6 == 4) {
			Tasks goal = new Tasks();
			goal.taskName = "entry";
			if (SaveGame.Exists(level + "-" + subLevel + "_task_value")) {
					goal.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
			}
			else {
				if (level == 4) {
					targetValue = Random.Range(3, 6);
				}
				else {
					targetValue = Random.Range (6, 9);
				}
				goal.taskTargetValue = targetValue;
				SaveGame.Save<float>(level + "-" + subLevel + "_task_value", targetValue);
			}
			goals = new Tasks[] { goal };
		}


		// single duck depth
		else if (level % 6 == 5) {
			Tasks goal = new Tasks();
			goal.taskName = "duckDepth";
			if (SaveGame.Exists(level + "-" + subLevel + "_task_value")) {
				goal.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
			}
			else {
				if (level == 5) {
					targetValue = Random.Range(2, 4);
				}
				else {
					// From level 11 on, the range grows with the sub level. Sub level 4 draws from
					// 4 to 11.
					targetValue = Random.Range(subLevel, 3 * subLevel);
				}
				goal.taskTargetValue = targetValue;
				SaveGame.Save<float>(level + "-" + subLevel + "_task_value", targetValue);
			}
			goals = new Tasks[] { goal };
		}


		// all others
		else if (level % 6 == 0) {

			// Level 6 uses the fixed sets from pool4_cs for sub levels 1 to 5.
			if (level == 6) {
				if (subLevel == 1) {
					goals = pool4_cs.tasks1;
				}
				else if (subLevel == 2) {
					goals = pool4_cs.tasks2;
				}
				else if (subLevel == 3) {
					goals = pool4_cs.tasks3;
				}
				else if (subLevel == 4) {
					goals = pool4_cs.tasks4;
				}
				else if (subLevel == 5) {
					goals = pool4_cs.tasks5;
				}
			}
			else {
				goals_1 = new[] { goals_1_1, goals_1_2, goals_1_3, goals_1_4, goals_1_5, goals_1_6, goals_1_7, goals_1_8 };
				goals_2 = new[] { goals_2_1, goals_2_2, goals_2_3, goals_2_4, goals_2_5, goals_2_6, goals_2_7, goals_2_8 };
				goals_3 = new[] { goals_3_1, goals_3_2, goals_3_3, goals_3_4, goals_3_5, goals_3_6, goals_3_7, goals_3_8 };
				goals_4 = new[] { goals_4_1, goals_4_2, goals_4_3, goals_4_4, goals_4_5, goals_4_6, goals_4_7, goals_4_8 };
				goals_5 = new[] { goals_5_1, goals_5_2, goals_5_3, goals_5_4, goals_5_5, goals_5_6, goals_5_7, goals_5_8 };

				if (subLevel == 1) {
					goalsTaskList = goals_1;
				}
				else if (subLevel == 2) {
					goalsTaskList = goals_2;
				}
				else if (subLevel == 3) {
					goalsTaskList = goals_3;
				}
				else if (subLevel == 4) {
					goalsTaskList = goals_4;
				}
				else if (subLevel == 5) {
					goalsTaskList = goals_5;
				}

				// Before level 13, only variants 6 and 7 can be drawn; from level 13, any of 0-7.
				// The chosen index is saved under a "level-subLevel" key, so the stage keeps the
				// same goal set on every retry.
				int localRandomIndex_min = 0;
				if (level < 13) {
					localRandomIndex_min = 6;
				}
				int localRandomIndex = Random.Range(localRandomIndex_min, 8);
				if (SaveGame.Exists(level + "-" + subLevel)) {
					localRandomIndex = SaveGame.Load<int>(level + "-" + subLevel);
				}
				else {
					SaveGame.Save<int>(level + "-" + subLevel, localRandomIndex);
				}
				goals = goalsTaskList[localRandomIndex];
			}
		}
	}
}
