/*
 * Skip button with a countdown border. Four progress bars shrink one after another, each over a
 * quarter of skipDuration (2.5 s when it is 10), and then the button hides itself. A tap asks
 * MyAds for a rewarded video and hides the button at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class On_SkipLevel : MonoBehaviour
{
    [HideInInspector]
    public float skipDuration = 10;
    public RectTransform[] progresses;

    void Start()
    {
        progresses[0].DOScaleX(0, skipDuration * 0.25f).OnComplete(() =>
        {
            progresses[1].DOScaleY(0, skipDuration * 0.25f).OnComplete(() =>
            {
                progresses[2].DOScaleX(0, skipDuration * 0.25f).OnComplete(() =>
                {
                    progresses[3].DOScaleY(0, skipDuration * 0.25f).OnComplete(()=>
                    {
                        gameObject.SetActive(false);
                    });
                });
            });
        });
    }

    public void OnTouch ()
    {
        GameObject.FindGameObjectWithTag("MyAds").GetComponent<MyAds>().ShowRewardedVideo();
        gameObject.SetActive(false);
    }
}
