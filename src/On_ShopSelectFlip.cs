/*
 * Flip selection inside the shop, backed by GM_Shop. Start hides the price and unlock labels for
 * flips that are bought or selected, and ticks the selected one. A tap on a flip that is bought,
 * or affordable with its unlock level reached, saves it as the chosen flip and moves the checkmark
 * through GM. A first purchase charges through ChangeScore and records the flip as bought, without
 * leaving the shop scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BayatGames.SaveGameFree;
using DG.Tweening;

public class On_ShopSelectFlip : MonoBehaviour
{
    public int flipIndex, price, levelUnlock;
    public GameObject priceText, unlockText, checkmark;
    public GM_Shop GM;

    private bool isBought;
    [HideInInspector]
    public bool isSelected;

    void Start ()
    {
        isBought = SaveGame.Load("flip_" + flipIndex + "_bought", false);
        isSelected = GM.flipIndex == flipIndex;

        if (isSelected || isBought)
        {
            priceText.SetActive(false);
            unlockText.SetActive(false);

            if (isSelected)
            {
                checkmark.SetActive(true);
            }
        }
    }

    public void OnTouch()
    {
        // Because && binds tighter than ||, a bought flip skips the level and price test.
        if (GM.maxLevel >= levelUnlock && GM.scoreTotal >= price || isBought)
        {
            if (!isSelected)
            {
                priceText.SetActive(false);
                unlockText.SetActive(false);
                checkmark.SetActive(true);
                GM.SetFlipCheckmark(flipIndex);

                SaveGame.Save("flip", flipIndex);

                if (!isBought)
                {
                    // The total drops and is saved at once; ChangeScore only animates the label.
                    GM.ChangeScore(-price);
                    SaveGame.Save("flip_" + flipIndex + "_bought", true);

                    // Later taps on this flip will not charge again, even while the scene stays
                    // loaded.
                    isBought = true;
                }

                SaveGame.Save("show_start_screen", true);
            }
        }
    }
}
