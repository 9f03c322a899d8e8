/*
 * Freezes play with a time scale of 0, shows the pause panel and hides this button until resume
 * enables it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class On_Pause : MonoBehaviour
{
    public RectTransform pause;

    public void OnTouch()
    {
        Time.timeScale = 0;
        pause.gameObject.SetActive(true);

        gameObject.SetActive(false);
    }
}
