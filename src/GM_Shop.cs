/*
 * Runs the shop screen. Awake loads the saved score, maximum level and the selected flip, trail
 * and target indices, reading a stored 0 as 1. Start enables one A/B variant object, copies the
 * game's diver colors onto the shop preview materials, localizes four titles and then loops the
 * preview animator between sit and idle. The color picker edits whichever preview material the
 * change flags select, ChangeScore saves a new total and counts the label up to it, and the
 * Set...Checkmark methods clear every selection but the chosen one.
 */
using BayatGames.SaveGameFree;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;


public class GM_Shop : MonoBehaviour
{

    public CUIColorPicker pickerPrefab;

    public Material diverBodyShop, diverSuiteShop, diver, diverSuite;
    public Material trail, trailShop;

    public RectTransform canvas;
    public Image changeBody_img, changeSuite_img, changeTrail_img;

    public TextMeshProUGUI scoreText;
    public GameObject[] flipCheckmarks;
    public GameObject[] trailCheckmarks;
    public GameObject[] targetCheckmarks;


    
    /// <summary>
    /// Exactly four labels, which Localize fills from fixed text indices.
    /// </summary>
    public TextMeshProUGUI[] textsUGUI = new TextMeshProUGUI[4];
    public Animator animator;
    public GameObject[] shopContainers;
    public RectTransform shopContainer;
    public GameObject[] AB_gos;

    [HideInInspector]
    public int scoreTotal, maxLevel;
    [HideInInspector]
    public bool changeDiverBodyColor, changeDiverSuiteColor, changeTrailColor;

    CUIColorPicker pickerInstance;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public int flipIndex = 1;
    [HideInInspector]
    public int trailIndex = 1;
    [HideInInspector]
    public int targetIndex = 1;
    General gen_cs;
    [HideInInspector]
    public ABTests abtests_cs;

    void Awake()
    {
        maxLevel = SaveGame.Load<int>("max_level");
        scoreTotal = SaveGame.Load<int>("score");
        
        // Selections are 1-based, so a stored 0 is read as the first option.
        flipIndex = SaveGame.Load<int>("flip");
        if (flipIndex == 0) flipIndex = 1;
        trailIndex = SaveGame.Load<int>("trail");
        if (trailIndex == 0) trailIndex = 1;
        targetIndex = SaveGame.Load<int>("target");
        if (targetIndex == 0) targetIndex = 1;
        scoreText.text = scoreTotal + "";
        
        trailIndex = SaveGame.Load<int>("trail");
        if (trailIndex == 0) trailIndex = 1;
    }
    IEnumerator Start()
    {
        
        abtests_cs = GameObject.FindGameObjectWithTag("abtests").GetComponent<ABTests>();
        // The A/B flags are checked in order and only the first true one enables its object, so
        // AB_trailColor takes precedence.
        if (abtests_cs.AB_trailColor)
        {
            AB_gos[0].SetActive(true);
        }
        else if (abtests_cs.AB_newTrails)
        {
            AB_gos[1].SetActive(true);
        }
        else if (abtests_cs.AB_removeTarget)
        {
            AB_gos[2].SetActive(true);
        }
        


        // The shop previews use their own materials, seeded here from the in-game diver colors.
        diverBodyShop.color = diver.color;
        diverSuiteShop.color = diverSuite.color;

        // Needs an object tagged general with a General component before Localize reads its font
        // and texts.
        gen_cs = GameObject.FindGameObjectWithTag("general").GetComponent<General>();
        Localize();

        // Alternates the preview pose every 4 seconds, clearing all flags before setting sit or
        // idle.
        while (true)
        {
            yield return new WaitForSeconds(4f);
            DisableOtherAnimations();
            animator.SetBool("sit", true);
            yield return new WaitForSeconds(4f);
            DisableOtherAnimations();
            animator.SetBool("idle", true);
        }
    }
    void Localize()
    {
        for (int i = 0; i < 4; i++)
        {
            textsUGUI[i].font = gen_cs.fontAssetTitle;
        }
        textsUGUI[0].text = gen_cs.texts[33];
        textsUGUI[1].text = gen_cs.texts[34];
        textsUGUI[2].text = gen_cs.texts[40];
        textsUGUI[3].text = gen_cs.texts[41];
    }
    public void ShowColorPicker()
    {

        List<RectTransform> _containerList = new List<RectTransform>();
        
        // The children of shopContainer are copied to a list first, and then all of them are
        // hidden while the picker is open.
        foreach (RectTransform _container in shopContainer)
        {
            _containerList.Add(_container);
        }
        foreach (var _container in _containerList)
        {
            _container.gameObject.SetActive(false);
        }

        CUIColorPicker _newPicker = Instantiate(pickerPrefab);
        _newPicker.transform.SetParent(canvas, false);
        // Only one change flag is used, checked in the order body, suite, trail. The picker starts
        // at that material's color, and each change updates both the material and its button
        // image.
        if (changeDiverBodyColor)
        {
            _newPicker.Color = diverBodyShop.color;
            _newPicker.SetOnValueChangeCallback((Color color) =>
            {
                diverBodyShop.color = color;
                changeBody_img.color = color;

            });
            diverBodyShop.color = _newPicker.Color;
        }
        else if (changeDiverSuiteColor)
        {
            _newPicker.Color = diverSuiteShop.color;
            _newPicker.SetOnValueChangeCallback((Color color) =>
            {
                diverSuiteShop.color = color;
                changeSuite_img.color = color;

            });
            diverSuiteShop.color = _newPicker.Color;
        }
        else if (changeTrailColor)
        {
            _newPicker.Color = trailShop.color;
            _newPicker.SetOnValueChangeCallback((Color color) =>
            {
                trailShop.color = color;
                changeTrail_img.color = color;

            });
            trailShop.color = _newPicker.Color;
        }

        pickerInstance = _newPicker;
    }
    /// <summary>
    /// Reactivates the objects in shopContainers and destroys the picker. It relies on
    /// ShowColorPicker having set pickerInstance.
    /// </summary>
    public void HideColorPicker()
    {
        foreach (var _container in shopContainers)
        {
            _container.SetActive(true);
        }
        Destroy(pickerInstance.gameObject);
    }

    public void ChangeScore(int _value)
    {
        // The new total is saved at once, while the label counts up from the old value over 1.75
        // seconds. A total of 100 with _value 50 saves 150 and shows 100 rising to 150; a negative
        // _value counts down.
        int _scoreTotal = scoreTotal;
        scoreTotal += _value;
        SaveGame.Save<int>("score", scoreTotal);

        
        DOTween.To(() => _scoreTotal, x => _scoreTotal = x, scoreTotal, 1.75f).OnUpdate(() =>
        {
            scoreText.text = _scoreTotal + "";
        });
    }
    
    public void SetFlipCheckmark(int _index)
    {
        // _index is 1-based. Each other checkmark is hidden and its button marked unselected,
        // which needs an On_ShopSelectFlip on each checkmark's parent.
        for (int i = 0; i <flipCheckmarks.Length; i++)
        {
            if (i != (_index - 1))
            {
                flipCheckmarks[i].SetActive(false);
                flipCheckmarks[i].transform.parent.GetComponent<On_ShopSelectFlip>().isSelected = false;
            }
        }
    }
    public void SetTrailCheckmark(int _index)
    {
        // Same rule as the flip checkmarks, with On_ShopSelectTrail on each checkmark's parent.
        for (int i = 0; i < trailCheckmarks.Length; i++)
        {
            if (i != (_index - 1))
            {
                trailCheckmarks[i].SetActive(false);
                trailCheckmarks[i].transform.parent.GetComponent<On_ShopSelectTrail>().isSelected = false;
            }
        }
    }
    public void SetTargetCheckmark(int _index)
    {
        // Same rule again, with On_ShopTargetSelect on each checkmark's parent.
        for (int i = 0; i < targetCheckmarks.Length; i++)
        {
            if (i != (_index - 1))
            {
                targetCheckmarks[i].SetActive(false);
                targetCheckmarks[i].transform.parent.GetComponent<On_ShopTargetSelect>().isSelected = false;
            }
        }
    }
    public void DisableOtherAnimations(string _param = "")
    {
        // Sets every animator parameter to false by name, so only the flag set next stays on.
        foreach (AnimatorControllerParameter parameter in animator.parameters)
        {
            animator.SetBool(parameter.name, false);
        }
    }
}
