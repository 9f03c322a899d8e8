/*
 * Drives the home screen. Awake loads the saved sound setting, level, sub-level, score and attempt
 * count, applies defaults, and starts the looping diver showcase and the level banner. DiverCycle
 * spawns a new diver prefab every six seconds in one of three poses while the camera follows it,
 * and Splash shakes the pool's water and plays a particle burst under that diver. ShowLevelUI and
 * ShowLevelNumber turn the loaded level, sub-level and remaining attempts into card text and
 * tweened labels. When isTestApp is set, TestApp reapplies saved visibility and camera settings
 * once the first diver exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;
using UnityEngine.Video;

public class GM_Home : MonoBehaviour
{
    public Transform diverPrefab;
    public Diver_Home diver_cs;
    public Cam_Home cam_cs;
    public Transform ringHome;

    public ParticleSystem splashPS;
    public TextMeshProUGUI[] stats;
    public Color purple, green;

    public TextMeshProUGUI levelText;
    public TextMeshProUGUI attemptsText;
    public TextMeshPro[] goalsText;
    public TextMeshPro[] currentValuesText;
    public TextMeshProUGUI wellDoneText;
    public TextMeshProUGUI[] awardTexts;
    public TextMeshProUGUI lastAttemptText;

    public Transform[] starBorders;
    public GameObject[] stars;
    public GameObject starsHalfL, starsHalfR;

    /// <summary>
    /// Attempts per sub-level. attempts counts down from this value, so ShowLevelNumber shows the
    /// attempt number as attemptsMax - attempts + 1.
    /// </summary>
    int attemptsMax = 10;

    [HideInInspector]
    public bool gameover;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int subLevel;
    public RectTransform title;
    public RectTransform bottomButtons;
    public On_Settings settings_cs;
    public RectTransform bottomButtonsOnGO;
    public RectTransform statsContainer;

    public GameObject[] restartButtons;
    public Transform[] pools;
	
    [HideInInspector]
	public Pool pool_cs;
    int attempts;
    [HideInInspector]
    public Tasks[] goals;
    [HideInInspector]
    public int score;

    bool[] statsGoals;
    bool lordOfTheRings;
    bool showTutorial;
    bool isBonusLevel;

    [HideInInspector]
    public int maxLevel;
    [HideInInspector]
    public bool frontFlip, handStand;
    [HideInInspector]
    public bool soundIsOn, vibrateIsOn;
    [HideInInspector]
    public int scoreTotal;

    public Renderer bgStart;
    public TextMeshProUGUI scoreText;
    public GameObject[] goalCheckMarks, goalXMarks;
    [HideInInspector]
    public int flipIndex = 1;
    public RectTransform canvas, tutorial, tutHand;
    public TextMeshProUGUI tutText;

    public Transform goalsArrow;
    public RectTransform levelUI;
    public Image levelUIIcon;
    public Sprite[] levelUIIcons;
    public TextMeshProUGUI levelUIText, levelUIDescription;
    public RectTransform playButton;

    public Pool pool4_cs;
    public GameObject[] rings;

    public GameObject bonusText;
    public ParticleSystem psNewLevel;
    [HideInInspector]
    public int poolIndex;

    public RectTransform goUI;
    public TextMeshProUGUI goLabelText, goScoreText;
    public GameObject[] goButtons;

    public GameObject skipLevelButton;
    public RectTransform skipLevelProgress;

   
    public GameObject flipSelect;
    public GameObject[] flipCheckmarks;
    public Sprite[] flipSprites;
    public Image flipImage;

    /// <summary>
    /// A cached two-second wait that each SpawnCars loop pass reuses.
    /// </summary>
    WaitForSeconds wait_2 = new WaitForSeconds(2f);
    public Transform[] cars;
    public GameObject[] locations;
    public Color[] groundColors;
    public Material groundMat;

    //Test App
    public TestApp testApp_cs;
    public RectTransform ta_button;
    [HideInInspector]
    public bool isTestApp;
    [HideInInspector]
    public GameObject ta_clouds;
    [HideInInspector]
    public GameObject[] ta_otherDivers;
    [HideInInspector]
    public GameObject[] ta_spectators;
    [HideInInspector]
    public bool ta_isShowingTestAppUI;
    /// <summary>
    /// The child named Water under the tagged pool, found in Awake and shaken by Splash.
    /// </summary>
    Transform water;

    //Sounds
    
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
        soundIsOn = SaveGame.Load<bool>("sound_on");
        vibrateIsOn = SaveGame.Load<bool>("vibrate_on");
        // With sound on, the street ambience starts at a random point in its clip.
        if (soundIsOn)
        {
            street.time = Random.Range(0f, street.clip.length);
            street.Play();
        }
        // flipIndex is fixed at 3 here, so only the handStand branch below runs. DiverCycle then
        // sets frontFlip and handStand itself on every cycle.
        flipIndex = 3;
        if (flipIndex == 2)
        {
            frontFlip = true;
        }
        else if (flipIndex == 3)
        {
            handStand = true;
        }
        else if(flipIndex == 0)
        {
            flipIndex = 1;
        }
        
        level = SaveGame.Load<int>("level");
        subLevel = SaveGame.Load<int>("sublevel");
        maxLevel = SaveGame.Load<int>("max_level");
        scoreTotal = SaveGame.Load<int>("score");
        // maxLevel only grows: a loaded level above it is saved as the new maximum.
        if (level > maxLevel)
        {
            SaveGame.Save<int>("max_level", level);
            maxLevel = level;
        }

        attempts = SaveGame.Load<int>("attempts");

        score = scoreTotal;

        // A stored 0 is treated as unset, which gives level 1-1 with the full attemptsMax
        // attempts.
        if (level == 0) level = 1;
        if (subLevel == 0) subLevel = 1;
        if(attempts == 0) attempts = attemptsMax;
        levelText.text = "LEVEL\n<size=26>" + level + "-" + subLevel;
        // Needs an object tagged pool that carries a Pool component and has a child named Water,
        // which Splash shakes.
        pool_cs = GameObject.FindGameObjectWithTag("pool").GetComponent<Pool>();
        water = pool_cs.transform.Find("Water");

        // TestApp is started before DiverCycle but yields a frame first. DiverCycle runs
        // synchronously up to its own first yield, so diver_cs is already assigned when TestApp
        // reads it.
        if (isTestApp)
        {
            StartCoroutine(TestApp());
        }
        else
        {
            Destroy(testApp_cs.gameObject);
            Destroy(ta_button.gameObject);
        }

        StartCoroutine(DiverCycle());
        StartCoroutine(ShowLevelUI());
        ShowLevelNumber();

    }
    IEnumerator DiverCycle()
    {
        var _counter = 0;
        while (true)
        {
            // Killing the old tween before resetting the position keeps the previous 7.5 second
            // slide from fighting the new one. The ring then moves from x -3.2 to 3.
            ringHome.DOKill();
            ringHome.position = new Vector3(-3.2f, -4f, 3.46f);
            ringHome.DOMoveX(3f, 7.5f);
            // The Diver_Home component sits on the prefab's first child and leaves the spawned root
            // at the jump, so both are destroyed at the end of the cycle.
            var _root = Instantiate(diverPrefab);
            diver_cs = _root.GetChild(0).gameObject.GetComponent<Diver_Home>();
            cam_cs.target = diver_cs.transform;

            // Waits one frame before posing the newly spawned diver.
            yield return null;

            // The counter picks the pose in turn: 0 is handstand, 1 is front flip and 2 is a plain
            // dive. Cycles 0, 1, 2 and 3 therefore give handstand, front flip, plain and
            // handstand.
            if (_counter % 3 == 0)
            {
                frontFlip = false;
                handStand = true;
            }
            else if (_counter % 3 == 1)
            {
                frontFlip = true;
                handStand = false;
            }
            else if (_counter % 3 == 2)
            {
                frontFlip = false;
                handStand = false;
            }

            if (frontFlip)
            {
                // Front flip: the spawned root moves 0.15 back along z and the body turns 180
                // degrees about y.
                diver_cs.transform.parent.Translate(0f, 0f, -.15f);
                diver_cs.diverBody.transform.Rotate(0f, 180f, 0f);
            }
            if (handStand)
            {
                
                // Handstand: the body is turned upside down and raised 1.2 units, and every
                // animator flag is cleared before idleHands is set.
                diver_cs.diverBody.transform.Rotate(180f, 0f, 0f);
                diver_cs.diverBody.transform.localPosition = new Vector3(0f, 1.2f, 0f);
                diver_cs.DisableOtherAnimations();
                diver_cs.animator.SetBool("idleHands", true);
            }

           

            // Each diver lives six seconds, which sets the pace of the loop.
            yield return new WaitForSeconds(6);

            Destroy(_root.gameObject);
            Destroy(diver_cs.gameObject);
            // diver_cs stays null only until the loop instantiates the next diver in the same
            // frame.
            diver_cs = null;
            _counter++;

        }
    }
    
    public void Splash()
    {
        // Killing any running water tween first stops repeated splashes from stacking shakes. The
        // shake lasts 5 seconds with strength 0.5, 10 vibrations and 90 randomness, and fades out.
        water.DOKill();
        water.DOShakeScale(5f,.5f, 10, 90f, true);
        // The splash moves under the diver, keeping its own height.
        var spPos = splashPS.transform.position;
        spPos.x = diver_cs.transform.position.x;
        spPos.z = diver_cs.transform.position.z;
        splashPS.transform.position = spPos;
        splashPS.Play();
    }
    IEnumerator TestApp()
    {
        // Waits one frame before reading diver_cs and looking up the tagged scene objects.
        yield return null;
        ta_button.gameObject.SetActive(true);
        ta_clouds = GameObject.FindGameObjectWithTag("clouds");
        ta_otherDivers = GameObject.FindGameObjectsWithTag("spectator");
        ta_spectators = GameObject.FindGameObjectsWithTag("spect");

        // Each saved hide flag hides its objects and unticks the matching checkbox, in the order
        // clouds, diver, other divers, spectators and UI. The UI flag only unticks its box here.
        if (SaveGame.Load<bool>("ta_hide_clouds"))
        {
            ta_clouds.SetActive(false);
            testApp_cs.checkBoxes[0].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_diver"))
        {
            diver_cs.diverBody.gameObject.SetActive(false);
            testApp_cs.checkBoxes[1].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_other_divers"))
        {
            foreach (var ta_otherDiver in ta_otherDivers) ta_otherDiver.SetActive(false);
            testApp_cs.checkBoxes[2].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_spectators"))
        {
            foreach (var ta_spectator in ta_spectators) ta_spectator.SetActive(false);
            testApp_cs.checkBoxes[3].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_ui"))
        {
            testApp_cs.checkBoxes[4].isOn = false;
        }
        // Camera offsets and field of view are applied only when the saved value is non-zero, so 0
        // keeps the camera's own setting.
        if (SaveGame.Load<float>("ta_cam_x") != 0)
        {
            diver_cs.cam_cs.deltaX = SaveGame.Load<float>("ta_cam_x");
        }
        if (SaveGame.Load<float>("ta_cam_y") != 0)
        {
            diver_cs.cam_cs.deltaY = SaveGame.Load<float>("ta_cam_y");
        }
        if (SaveGame.Load<float>("ta_cam_z") != 0)
        {
            diver_cs.cam_cs.deltaZ = SaveGame.Load<float>("ta_cam_z");
        }
        if (SaveGame.Load<float>("ta_cam_fov") != 0)
        {
            diver_cs.cam_cs.GetComponent<Camera>().fieldOfView = SaveGame.Load<float>("ta_cam_fov");
        }
    }
    IEnumerator SpawnCars()
    {
        // The two opening cars start at x 5 and finish their moves in 5.5 seconds, so traffic is
        // visible at once. The z 19 to 20 lane moves toward +x and the z -6.5 to -5.5 lane toward
        // -x.
        var _car = Instantiate(cars[Random.Range(0, cars.Length)]);
        _car.Rotate(0f, 90f, 0f);
        _car.position = new Vector3(5f, pool_cs.transform.position.y, Random.Range(19f,20f));
        _car.DOMoveX(60f, 5.5f);
        Destroy(_car.gameObject, 11);

        var _car2 = Instantiate(cars[Random.Range(0, cars.Length)]);
        _car2.Rotate(0f, -90f, 0f);
        _car2.position = new Vector3(5f, pool_cs.transform.position.y, Random.Range(-6.5f,-5.5f));
        _car2.DOMoveX(-50f, 5.5f);
        Destroy(_car2.gameObject, 11);

        // After that, every two seconds one car enters from each end. Each takes 10 to 11 seconds
        // to cross and is destroyed after 11 seconds.
        while (true)
        {
            var _car3 = Instantiate(cars[Random.Range(0, cars.Length)]);
            _car3.Rotate(0f, 90f, 0f);
            _car3.position = new Vector3(-50f, pool_cs.transform.position.y, Random.Range(19f,20f));
            _car3.DOMoveX(60f, Random.Range(10f,11f));
            Destroy(_car3.gameObject, 11);

            var _car4 = Instantiate(cars[Random.Range(0, cars.Length)]);
            _car4.Rotate(0f, -90f, 0f);
            _car4.position = new Vector3(60f, pool_cs.transform.position.y, Random.Range(-6.5f,-5.5f));
            _car4.DOMoveX(-50f, Random.Range(10f,11f));
            Destroy(_car4.gameObject, 11);

            yield return wait_2;
        }

    }
    /// <summary>
    /// _index is 1-based. Every checkmark except element _index - 1 is hidden, and that one is left
    /// as it is, so _index 2 keeps element 1. An index outside 1..Length hides them all.
    /// </summary>
    public void SetFlipCheckmark(int _index)
    {
        for (int i = 0; i < flipCheckmarks.Length; i++)
        {
            if (i != (_index - 1))
            {
                flipCheckmarks[i].SetActive(false);
            }
        }
    }
    void ShowLevelNumber()
    {
        // No label is shown while the tutorial is up.
        if (showTutorial) return;

        // With one attempt left, the label shows whatever text it already holds. Each branch fades
        // the label in for 1 second, holds it for 1 second, fades it out for 1 second and then
        // deactivates it.
        if(attempts == 1)
        {
            lastAttemptText.gameObject.SetActive(true);
            lastAttemptText.DOFade(1f, 1f).OnComplete(() =>
            {
                lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() =>
                {
                    lastAttemptText.gameObject.SetActive(false);
                });
            });

            return;
        }

        // A full attempt count means the first try of the sub-level, so the level is announced
        // instead. Sub-level 6 is announced as the bonus level.
        if (attempts == attemptsMax) {

            if (subLevel == 6)
            {
                lastAttemptText.text = "BONUS LEVEL!";
            }
            else
            {
                lastAttemptText.text = "LEVEL   " + level + "-" + subLevel;
            }

           
            lastAttemptText.gameObject.SetActive(true);
            lastAttemptText.DOFade(1f, 1f).OnComplete(() =>
            {
                lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() =>
                {
                    lastAttemptText.gameObject.SetActive(false);
                });
            });
            return;
        }

        // attempts counts down, so with attemptsMax 10 and attempts 7 this reads ATTEMPT 4/10.
        lastAttemptText.text = "ATTEMPT   " + (attemptsMax - attempts + 1) + "/" + attemptsMax;
        lastAttemptText.gameObject.SetActive(true);
        lastAttemptText.DOFade(1f, 1f).OnComplete(() =>
        {
            lastAttemptText.DOFade(0f, 1f).SetDelay(1f).OnComplete(() =>
            {
                lastAttemptText.gameObject.SetActive(false);
            });
        });
    }

    IEnumerator ShowLevelUI()
    {
        // The cross-promotion call is skipped in the test app.
        if (!isTestApp)
        {
            VoodooSauce.ShowCrossPromo(null, null);
        }
        // The first sub-level of any level after 1 plays a transition from the previous level's
        // card to the new one. Otherwise only the current card is filled in.
        if (subLevel == 1 && level != 1)
        {
            
            // Themes repeat every six levels and are indexed by level % 6. This maps to the
            // previous level's index: level 8 (8 % 6 = 2) gives 1, GAIN DEPTH, and level 7 gives
            // 0, MULTITASK, which matches level 6.
            var localLevel = level % 6;
            localLevel = localLevel == 0 ? 5 : localLevel - 1;
            
            string _txt = "";
            // The play button stays hidden until the new card finishes bouncing in, and then it
            // scales up from zero.
            playButton.gameObject.SetActive(false);
            if (soundIsOn)
            {
                levelUp.Play();
            }

            // levelUIIcons needs six sprites, one for each theme index from 0 to 5.
            levelUIIcon.sprite = levelUIIcons[localLevel];
            
            if(localLevel == 1)
            {
                _txt = "GAIN DEPTH";
            }
            else if (localLevel == 2)
            {
                _txt = "FLIPS";
            }
            else if (localLevel == 3)
            {
                _txt = "HIT THE DUCK";
            }
            else if (localLevel == 4)
            {
                _txt = "ENTRY";
            }
            else if (localLevel == 5)
            {
                _txt = "DUCK DEPTH";
            }
            else if (localLevel == 0)
            {
                _txt = "MULTITASK";
            }
            levelUIText.text = "LEVEL " + (level - 1);
            levelUIDescription.text = _txt;

            yield return new WaitForSeconds(1f);

            // The old card shrinks to nothing over 0.5 seconds, and the wait below matches that,
            // so the swap happens while the card is invisible.
            levelUI.DOScale(Vector3.zero, 0.5f);

            yield return new WaitForSeconds(0.5f);

            levelUIIcon.sprite = levelUIIcons[level % 6];

            if (level % 6 == 1)
            {
                _txt = "GAIN DEPTH";
            }
            else if (level % 6 == 2)
            {
                _txt = "FLIPS";
            }
            else if (level % 6 == 3)
            {
                _txt = "HIT THE DUCK";
            }
            else if (level % 6 == 4)
            {
                _txt = "ENTRY";
            }
            else if (level % 6 == 5)
            {
                _txt = "DUCK DEPTH";
            }
            else if (level % 6 == 0)
            {
                _txt = "MULTITASK";
            }

            levelUIText.text = "LEVEL " + level;
            levelUIDescription.text = _txt;
            levelUI.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                playButton.localScale = Vector3.zero;
                playButton.gameObject.SetActive(true);
                playButton.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce);
            });
            // Odd levels above 6, such as 7 and 9, show the bonus label.
            if(level > 6 && level % 2 != 0)
            {
                bonusText.SetActive(true);
            }
            psNewLevel.Play();
            // The new-level particles are destroyed after 5 seconds, so they play at most once per
            // scene.
            Destroy(psNewLevel.gameObject, 5);
            
        }
        else
        {
            string _txt = "";
            levelUIIcon.sprite = levelUIIcons[level % 6];
            if (level % 6 == 1)
            {
                _txt = "GAIN DEPTH";
            }
            else if (level % 6 == 2)
            {
                _txt = "FLIPS";
            }
            else if (level % 6 == 3)
            {
                _txt = "HIT THE DUCK";
            }
            else if (level % 6 == 4)
            {
                _txt = "ENTRY";
            }
            else if (level % 6 == 5)
            {
                _txt = "DUCK DEPTH";
            }
            else if (level % 6 == 0)
            {
                _txt = "MULTITASK";
            }
            levelUIText.text = "LEVEL " + level;
            levelUIDescription.text = _txt;
            if(level > 6 && level % 2 != 0)
            {
                bonusText.SetActive(true);
            }
            
        }
    }
}
