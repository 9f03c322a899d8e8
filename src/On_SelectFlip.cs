/*
 * Flip choice button outside the shop. Start hides the price and unlock labels for flips that are
 * bought or selected, and ticks the selected one. A tap on a flip that is bought, or affordable
 * with its level reached, saves its index. On first purchase it also writes the reduced score and
 * the bought flag, then reloads "s0" with the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_SelectFlip : MonoBehaviour
{
    public int flipIndex, price, levelUnlock;
    public GameObject priceText, unlockText, checkmark;
    public GM GM;

    private bool isBought, isSelected;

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
        // Because && binds tighter than ||, a bought flip passes whatever its level or price. For
        // example, maxLevel 3 with levelUnlock 5 is refused only when the flip is not bought.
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
                    SaveGame.Save("score", GM.scoreTotal - price);
                    SaveGame.Save("flip_" + flipIndex + "_bought", true);
                }

                SaveGame.Save("show_start_screen", true);
                SceneManager.LoadScene("s0");
            }
        }
    }
}
