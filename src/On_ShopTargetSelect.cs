/*
 * Target selection inside the shop, following the same pattern as trails. Start hides the price
 * for owned or selected targets, and ticks the selected one. A tap on an owned or affordable
 * target saves its index and moves the checkmark through GM. A first purchase is charged through
 * ChangeScore and recorded as bought.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BayatGames.SaveGameFree;
using DG.Tweening;

public class On_ShopTargetSelect : MonoBehaviour
{
    public int targetIndex, price;
    public GameObject priceText, checkmark;
    public GM_Shop GM;

    private bool isBought;
    [HideInInspector]
    public bool isSelected;

    void Start ()
    {
        isBought = SaveGame.Load("target_" + targetIndex + "_bought", false);
        isSelected = GM.targetIndex == targetIndex;

        if (isSelected || isBought)
        {
            priceText.SetActive(false);

            if (isSelected)
            {
                checkmark.SetActive(true);
            }
        }
    }

    public void OnTouch()
    {
        // Only ownership or the score total is checked, so there is no level gate here.
        if (isBought || GM.scoreTotal >= price)
        {
            if (!isSelected)
            {
                priceText.SetActive(false);
                checkmark.SetActive(true);
                GM.SetTargetCheckmark(targetIndex);

                SaveGame.Save("target", targetIndex);

                if (!isBought)
                {
                    // The total drops and is saved at once; ChangeScore only animates the label.
                    GM.ChangeScore(-price);
                    SaveGame.Save("target_" + targetIndex + "_bought", true);

                    // Keeps later taps in this scene from charging the price again.
                    isBought = true;
                }

                SaveGame.Save("show_start_screen", true);
            }
        }
    }
}
