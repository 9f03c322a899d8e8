/*
 * Close and confirm buttons for the shop's colour picker, both acting on the GM_Shop found by
 * object name in Start. Close copies the live diver, suit and trail colours back onto the shop
 * previews, which discards the edits. OK copies the previews onto the live objects and charges
 * 10000 points, but only when the total is at least 10000.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class On_ColorPickerButton : MonoBehaviour
{
    public GM_Shop shop_cs;

    public bool isOk, isClose;
    public Image img;

    // Start is called before the first frame update
    void Start ()
    {
        shop_cs = GameObject.Find("GM_Shop").GetComponent<GM_Shop>();

        // Fades the OK image to alpha 0.15 over one second when the total is too low. OnTouch
        // still checks the total again.
        if (isOk && shop_cs.scoreTotal < 10000)
        {
            img.DOFade(0.15f, 1);
        }
    }

    public void OnTouch()
    {
        if (isClose)
        {
            shop_cs.diverBodyShop.color = shop_cs.diver.color;
            shop_cs.changeBody_img.color = shop_cs.diver.color;
            shop_cs.diverSuiteShop.color = shop_cs.diverSuite.color;
            shop_cs.changeSuite_img.color = shop_cs.diverSuite.color;
            shop_cs.trailShop.color = shop_cs.trail.color;
            shop_cs.changeTrail_img.color = shop_cs.trail.color;

            shop_cs.HideColorPicker();
        }

        else if (isOk && shop_cs.scoreTotal >= 10000)
        {
            shop_cs.diver.color = shop_cs.diverBodyShop.color;
            shop_cs.diverSuite.color = shop_cs.diverSuiteShop.color;
            shop_cs.trail.color = shop_cs.trailShop.color;

            shop_cs.HideColorPicker();

            shop_cs.ChangeScore(-10000);
        }
    }
}
