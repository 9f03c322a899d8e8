/*
 * Resume button on the pause panel. When the panel is enabled, it slides the settings and no-ads
 * buttons into view. A tap slides them off, shows the pause button again, collapses settings
 * through GM and restores a time scale of 1 before hiding the panel. All tweens use unscaled time,
 * so they run while paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class On_Continue : MonoBehaviour
{
    public GM GM;
    public RectTransform pause;
    public RectTransform pauseButton;
    public RectTransform settings, noAds;

    void OnEnable ()
    {
        // animate in settings and no_ads top position
        noAds.DOAnchorPosY(219, 0.5f)
               .SetUpdate(true);

        settings.DOAnchorPosY(394, 0.5f)
            .SetUpdate(true);
    }

    public void OnTouch ()
    {
        // animate out settings and no_ads
        noAds.DOAnchorPosY(-400, 0.5f)
            .SetUpdate(true);

        settings.DOAnchorPosY(-400, 0.5f)
            .SetUpdate(true);

        pauseButton.gameObject.SetActive(true);

        GM.CollapseSettings();

        Time.timeScale = 1;
        pause.gameObject.SetActive(false);
    }
}
