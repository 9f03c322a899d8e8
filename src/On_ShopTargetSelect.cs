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
        // Targets have no level lock: owned or affordable is enough.
        if (isBought || GM.scoreTotal >= price)
        {
            if (!isSelected)
            {
                priceText.SetActive(false);
                checkmark.SetActive(true);
                // GM_Shop clears the other targets' checkmarks since the scene does not reload.
                GM.SetTargetCheckmark(targetIndex);

                SaveGame.Save("target", targetIndex);

                if (!isBought)
                {
                    // Saved score drops now; the tween only brings the shown total down over 0.75
                    // s.
                    SaveGame.Save("score", GM.scoreTotal - price);
                    SaveGame.Save("target_" + targetIndex + "_bought", true);

                    // animate score text
                    DOTween.To(() => {
                        return GM.scoreTotal;
                    }, x => {
                        GM.scoreTotal = x;
                    }, GM.scoreTotal - price, 0.75f)
                    .OnUpdate(() => {
        
                        GM.scoreText.text = "" + GM.scoreTotal;
                    });

                    // Stops a second charge if the target is picked again later.
                    isBought = true;
                }

                SaveGame.Save("show_start_screen", true);
            }
        }
    }
}
