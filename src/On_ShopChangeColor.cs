/*
 * Shop swatch for the body, suit or trail colour. Start copies the current live colour onto the
 * swatch. A tap tells GM_Shop which part the picker should edit, setting exactly the flags this
 * swatch holds, then opens the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class On_ShopChangeColor : MonoBehaviour
{
    public GM_Shop shop_cs;
    public Image img;
    public bool isBodyColor, isSuiteColor, isTrailColor;

    void Start()
    {
        if (isBodyColor)
            img.color = shop_cs.diver.color;

        else if (isSuiteColor)
            img.color = shop_cs.diverSuite.color;

        else if (isTrailColor)
            img.color = shop_cs.trail.color;
    }

    public void OnTouch ()
    {
        shop_cs.changeDiverBodyColor = isBodyColor;
        shop_cs.changeDiverSuiteColor = isSuiteColor;
        shop_cs.changeTrailColor = isTrailColor;

        shop_cs.ShowColorPicker();
    }
}
