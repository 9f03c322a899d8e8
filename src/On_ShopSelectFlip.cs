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
        // Same rule as On_SelectFlip: owned, or high enough level and enough points.
        if (GM.maxLevel >= levelUnlock && GM.scoreTotal >= price || isBought)
        {
            if (!isSelected)
            {
                priceText.SetActive(false);
                unlockText.SetActive(false);
                checkmark.SetActive(true);
                // The shop scene stays loaded, so GM_Shop clears the other flips' checkmarks here.
                GM.SetFlipCheckmark(flipIndex);

                SaveGame.Save("flip", flipIndex);

                if (!isBought)
                {
                    // The saved score drops at once; the tween below only animates the displayed
                    // total to the same value.
                    SaveGame.Save("score", GM.scoreTotal - price);
                    SaveGame.Save("flip_" + flipIndex + "_bought", true);

                    // animate score text
                    DOTween.To(() => {
                        return GM.scoreTotal;
                    }, x => {
                        GM.scoreTotal = x;
                    }, GM.scoreTotal - price, 0.75f)
                    .OnUpdate(() => {
        
                        GM.scoreText.text = "" + GM.scoreTotal;
                    });

                    // Marked owned so a later tap on this flip never charges again.
                    isBought = true;
                }

                SaveGame.Save("show_start_screen", true);
            }
        }
    }
}
