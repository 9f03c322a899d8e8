/*
 * An in-game tuning panel that edits the running scene and persists choices under SaveGame "ta_"
 * keys. Visibility toggles switch GM's clouds, diver, other divers, spectators and UI on and off.
 * Color buttons open a picker that writes into the mats array, and sliders drive the diver camera
 * offsets and field of view. The level, reset and camera-reset actions save keys and then reload
 * scene "s0".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class TestApp : MonoBehaviour
{

    public GM GM;

    public GameObject testAppUI;
    public Image testAppButton;

    

    public Toggle[] checkBoxes;
    

    public GameObject colorPicker;
    public ColorPickerControl picker;
    public Material[] mats;
    /// <summary>
    /// Backups are indexed like mats. ResetAll copies matsBckp[i] for every i in mats, so this
    /// array needs at least as many entries as mats.
    /// </summary>
    public Material[] matsBckp;
    /// <summary>
    /// Buttons 0 to 11 show mats 0 to 11, and buttons 12, 13 and 14 show mats 15, 19 and 20.
    /// </summary>
    public Image[] colorButtons;

    public Slider x;
    public TextMeshProUGUI xText;
    public Slider y;
    public TextMeshProUGUI yText;
    public Slider z;
    public TextMeshProUGUI zText;

    public Slider fov;
    public TextMeshProUGUI fovText;

    public GameObject buttonCoins;

    private bool isTestAppUIShown;

    /// <summary>
    /// Index into mats of the material being edited. ShowColorPicker sets it and ChangeColor reads
    /// it.
    /// </summary>
    private int colorIndex;

    [HideInInspector]
    public bool floorMatIsChanged;

    [HideInInspector]
    public float xValue, yValue, zValue, fovValue;

    private Camera cam;

    private int level = 1;
    private int sublevel = 1;

    // Start is called before the first frame update
    IEnumerator Start()
    {

        yield return null;

        yield return null;

        cam = GM.diver_cs.cam_cs.gameObject.GetComponent<Camera>();

        // Sliders and labels start from the camera's current offsets and field of view, each label
        // with two decimals, for example "X: 1.50".
        x.value = GM.diver_cs.cam_cs.deltaX;
        xText.text = "X: " + x.value.ToString("F2");

        y.value = GM.diver_cs.cam_cs.deltaY;
        yText.text = "Y: " + y.value.ToString("F2");

        z.value = GM.diver_cs.cam_cs.deltaZ;
        zText.text = "Z: " + z.value.ToString("F2");

        fov.value = cam.fieldOfView;
        fovText.text = "FOV: " + fov.value.ToString("F2");

        // This uses the same button-to-material mapping as colorButtons. With 15 or more buttons,
        // mats needs at least 21 entries.
        for (int i = 0; i < colorButtons.Length; i++)
        {
            if (i == 12)
            {
                colorButtons[12].color = mats[15].color;
            }
            else if (i == 13)
            {
                colorButtons[13].color = mats[19].color;
            }
            else if (i == 14)
            {
                colorButtons[14].color = mats[20].color;
            }
            else
            {
                colorButtons[i].color = mats[i].color;
            }
        }
        
    }

    public void HideClouds(bool _show)
    {
        // _show true activates the clouds and saves "ta_hide_clouds" as false, and false does the
        // reverse. The other Hide methods follow the same pattern.
        if (_show)
        {
            GM.ta_clouds.SetActive(true);
            SaveGame.Save<bool>("ta_hide_clouds", false);
        }
        else
        {
            GM.ta_clouds.SetActive(false);
            SaveGame.Save<bool>("ta_hide_clouds", true);
        }
    }

    public void HideDiver(bool _show)
    {
        if (_show)
        {
            GM.diver_cs.diverBody.SetActive(true);
            SaveGame.Save<bool>("ta_hide_diver", false);
        }
        else
        {
            GM.diver_cs.diverBody.SetActive(false);
            SaveGame.Save<bool>("ta_hide_diver", true);
        }
    }

    public void HideOtherDivers(bool _show)
    {
        if (_show)
        {
            foreach (GameObject _go in GM.ta_otherDivers)
            {
                _go.SetActive(true);
            }

            SaveGame.Save<bool>("ta_hide_other_divers", false);

        }
        else
        {
            foreach (GameObject _go in GM.ta_otherDivers)
            {
                _go.SetActive(false);
            }
            SaveGame.Save<bool>("ta_hide_other_divers", true);

        }
    }

    public void HideSpectators(bool _show)
    {
        if (_show)
        {
            Debug.Log("!!! show spect");
            foreach (GameObject _go in GM.ta_spectators)
            {
                _go.SetActive(true);
            }

            SaveGame.Save<bool>("ta_hide_spectators", false);

        }
        else
        {
            Debug.Log("!!! hide spect");
            foreach (GameObject _go in GM.ta_spectators)
            {
                _go.SetActive(false);
            }
            SaveGame.Save<bool>("ta_hide_spectators", true);

        }
    }

    public void HideUI(bool _show)
    {
        if (_show)
        {
            // Hiding puts each canvas child at x = -10000, while showing adds 10000 to its current
            // x. So an element hidden at -10000 returns to 0.
            foreach (RectTransform _tr in GM.canvas)
            {
                _tr.DOAnchorPosX(_tr.anchoredPosition.x + 10000.0f, 0f);
            }

            GM.ta_button.DOAnchorPosX(-80f, 0f);
            testAppUI.GetComponent<RectTransform>().DOAnchorPosX(0f, 0f);

            SaveGame.Save<bool>("ta_hide_ui", false);
        }
        else
        {
            foreach (RectTransform _tr in GM.canvas)
            {
                _tr.DOAnchorPosX(-10000.0f, 0f);
            }

            GM.ta_button.DOAnchorPosX(-80f, 0f);
            testAppUI.GetComponent<RectTransform>().DOAnchorPosX(0f, 0f);

            SaveGame.Save<bool>("ta_hide_ui", true);

        }

        // Hiding also turns off in-world goal texts and star renderers, not just canvas items, and
        // showing turns them back on. The goal texts are disabled rather than deactivated, so the
        // goals in use stay the ones that show again.
        foreach (TextMeshPro tm in GM.goalsText)
        {
            tm.enabled = _show;
        }

        foreach (Transform _tr in GM.starBorders)
        {
            _tr.GetComponent<Renderer>().enabled = _show;
        }

        foreach (GameObject _go in GM.stars)
        {
            _go.GetComponent<Renderer>().enabled = _show;
        }
        
    }

    


    public void ShowTestAppUI()
    {
        // While the panel is open, GM.ta_isShowingTestAppUI is true and GM's panel button is
        // hidden. Each call flips this state.
        if (isTestAppUIShown)
        {
            testAppUI.SetActive(false);
            GM.ta_isShowingTestAppUI = false;
            GM.ta_button.gameObject.SetActive(true);
        }
        else
        {
            testAppUI.SetActive(true);
            GM.ta_isShowingTestAppUI = true;
            GM.ta_button.gameObject.SetActive(false);
        }

        isTestAppUIShown = !isTestAppUIShown;
    }

    public void ShowColorPicker(int _index)
    {
        colorIndex = _index;

        // Material 10 loses its normal map and emission. Index 11 clears the main texture of
        // materials 11 to 14, and index 15 clears it for 15 to 18. These are the groups that
        // ChangeColor recolors together.
        if (_index == 10)
        {
            mats[_index].SetTexture("_BumpMap", null);
            mats[_index].SetColor("_EmissionColor", Color.black);
        }
        else if (_index == 11)
        {
            mats[11].SetTexture("_MainTex", null);
            mats[12].SetTexture("_MainTex", null);
            mats[13].SetTexture("_MainTex", null);
            mats[14].SetTexture("_MainTex", null);
        }
        else if (_index == 15)
        {
            mats[15].SetTexture("_MainTex", null);
            mats[16].SetTexture("_MainTex", null);
            mats[17].SetTexture("_MainTex", null);
            mats[18].SetTexture("_MainTex", null);
        }

        colorPicker.SetActive(true);
        // Removing the listener before setting CurrentColor keeps any change event raised while
        // seeding from reaching ChangeColor. Re-adding it afterwards avoids stacking registrations
        // across openings.
        picker.onValueChanged.RemoveListener(ChangeColor);
        picker.CurrentColor = mats[_index].color;
        picker.onValueChanged.AddListener(ChangeColor);
    }

    private void ChangeColor(Color color)
    {
        if (colorIndex == 10)
        {
            // Material 10 always ends with alpha 0.83, whatever alpha the picker supplies.
            color.a = 0.83f;
        }

        mats[colorIndex].color = color;

        // Indices 11 and 15 lead groups, so their color is copied to materials 12 to 14 or 16 to
        // 18.
        if (colorIndex == 11)
        {
            mats[12].color = color;
            mats[13].color = color;
            mats[14].color = color;
        }
        else if (colorIndex == 15)
        {
            mats[16].color = color;
            mats[17].color = color;
            mats[18].color = color;
        }

        // Maps the material index back to its button: 15 becomes 12, 19 becomes 13, 20 becomes 14,
        // and others stay the same. For example, editing mats[19] recolors colorButtons[13].
        int _index = colorIndex;

        if (_index == 15)
        {
            _index = 12;
        }
        else if (_index == 19)
        {
            _index = 13;
        } 
        else if (_index == 20)
        {
            _index = 14;
        }

        colorButtons[_index].color = color;

        // Only edits to material 19 set floorMatIsChanged, and ResetFloorMat restores that same
        // material.
        if (colorIndex == 19)
        {
            floorMatIsChanged = true;
        }
    }

    public void HideColorPicker()
    {
        colorPicker.SetActive(false);
    }

    public void ResetFloorMat()
    {
        // Only material 19 is restored here, so other picker edits keep their colors.
        mats[19].CopyPropertiesFromMaterial(matsBckp[19]);

        SaveGame.Save<bool>("ta_floor_is_changed", false);

        SceneManager.LoadScene("s0");
    }

    public void SetLevel(string _value)
    {
        // int.Parse throws FormatException on empty or non-numeric text, and level keeps its old
        // value.
        level = int.Parse(_value);
    }
    public void SetSublevel(string _value)
    {
        sublevel = int.Parse(_value);
    }

    public void LoadLevel()
    {
        SaveGame.Save<int>("level", level);
        SaveGame.Save<int>("sublevel", sublevel);

        SaveGame.Save<bool>("show_start_screen", true);

        SceneManager.LoadScene("s0");
    }

    public void SetCameraX(float _v)
    {
        // The label reads the slider's value rather than _v. xValue is recorded only while the
        // slider is active in the hierarchy, and the Y, Z and FOV setters work the same way.
        GM.diver_cs.cam_cs.deltaX = _v;
        xText.text = "X: " + x.value.ToString("F2");
        if (x.gameObject.activeInHierarchy)
        {
            xValue = _v;
        }
    }

    public void SetCameraY(float _v)
    {
        GM.diver_cs.cam_cs.deltaY = _v;
        yText.text = "Y: " + y.value.ToString("F2");
        if (y.gameObject.activeInHierarchy)
        {
            yValue = _v;
        }
    }

    public void SetCameraZ(float _v)
    {
        GM.diver_cs.cam_cs.deltaZ = _v;
        zText.text = "Z: " + z.value.ToString("F2");
        if (z.gameObject.activeInHierarchy)
        {
            zValue = _v;
        }
    }

    public void SetFOV(float _v)
    {
        cam.fieldOfView = _v;
        fovText.text = "FOV: " + fov.value.ToString("F2");
        if (fov.gameObject.activeInHierarchy)
        {
            fovValue = _v;
        }
    }

    public void AddCoins()
    {
        // score is set equal to the new total, so 2500 becomes 102500 for both. Hiding the button
        // stops it from granting a second time.
        GM.scoreTotal += 100000;
        GM.scoreText.text = "" + GM.scoreTotal;
        GM.score = GM.scoreTotal;
        buttonCoins.SetActive(false);

        SaveGame.Save<int>("score", GM.scoreTotal);
    }


    public void ResetCamera()
    {
        SaveGame.Save<float>("ta_cam_x", 0);
        SaveGame.Save<float>("ta_cam_y", 0);
        SaveGame.Save<float>("ta_cam_z", 0);
        SaveGame.Save<float>("ta_cam_fov", 0);

        SceneManager.LoadScene("s0");
    }

    public void ResetAll()
    {
        // Each material is restored from the backup at the same index, which undoes every picker
        // color and texture edit.
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].CopyPropertiesFromMaterial(matsBckp[i]);
        }

        SaveGame.Save<bool>("ta_hide_clouds", false);
        SaveGame.Save<bool>("ta_hide_diver", false);
        SaveGame.Save<bool>("ta_hide_other_divers", false);
        SaveGame.Save<bool>("ta_hide_spectators", false);
        SaveGame.Save<bool>("ta_hide_ui", false);
        SaveGame.Save<bool>("ta_floor_is_changed", false);
        SaveGame.Save<float>("ta_cam_x", 0);
        SaveGame.Save<float>("ta_cam_y", 0);
        SaveGame.Save<float>("ta_cam_z", 0);
        SaveGame.Save<float>("ta_cam_fov", 0);

        SaveGame.Save<bool>("show_start_screen", true);

        SceneManager.LoadScene("s0");
    }
}
