/*
 * Trail selection inside the shop. Start hides the price for trails that are bought or selected,
 * and ticks the selected one. A tap on a trail that is bought or affordable saves its index and
 * moves the checkmark through GM. A first purchase charges through ChangeScore and saves the
 * bought flag, while the shop scene stays loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BayatGames.SaveGameFree;
using DG.Tweening;

public class On_ShopSelectTrail : MonoBehaviour
{
    public int trailIndex, price;
    public GameObject priceText, checkmark;
    public GM_Shop GM;

    private bool isBought;
    [HideInInspector]
    public bool isSelected;

    void Start ()
    {
        isBought = SaveGame.Load("trail_" + trailIndex + "_bought", false);
        isSelected = GM.trailIndex == trailIndex;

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
        // Trails have no level requirement; only ownership or the score total counts.
        if (isBought || GM.scoreTotal >= price)
        {
            if (!isSelected)
            {
                priceText.SetActive(false);
                checkmark.SetActive(true);
                GM.SetTrailCheckmark(trailIndex);

                SaveGame.Save("trail", trailIndex);

                if (!isBought)
                {
                    // The total drops and is saved at once; ChangeScore only animates the label.
                    GM.ChangeScore(-price);
                    SaveGame.Save("trail_" + trailIndex + "_bought", true);

                    // Keeps later taps in this scene from charging the price again.
                    isBought = true;
                }

                SaveGame.Save("show_start_screen", true);
            }
        }
    }
}
