/*
 * Expandable settings menu. Each tap starts Expand or Collapse, which resize the background over
 * half a second and show or hide the child buttons one at a time. The expand flag flips as each
 * coroutine begins. animationFinished makes a queued coroutine wait for the running resize, and
 * the settings button stays disabled during it. Waits and tweens use unscaled time, so the menu
 * works while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class On_Settings : MonoBehaviour
{
    public GameObject[] buttons;
    public RectTransform bg;
    public Button settingsButton;
    public Image settingsImg;
    public Sprite expandSprite, collapseSprite;

    private bool animationFinished = true, expand = true;

    void Start()
    {
    }

    public void OnTouch()
    {
        if (expand)
        {
            StartCoroutine(Expand());
        }

        else
        {
            StartCoroutine(Collapse());
        }
    }

    IEnumerator Expand()
    {
        expand = !expand;

        while (!animationFinished) { yield return null; }
        animationFinished = false;

        settingsButton.enabled = false;
        settingsImg.sprite = collapseSprite;

        bg.DOSizeDelta(new Vector2(100, 600), 0.5f).OnComplete(() =>
        {
            animationFinished = true;
            settingsButton.enabled = true;
        })
        .SetUpdate(true);

        for (int i = 0; i < buttons.Length; i++)
        {
            // Spreads the reveals across the 0.5 s resize. With 4 buttons, each wait is 0.125 s,
            // and the first button appears after the first wait.
            yield return new WaitForSecondsRealtime(0.5f / buttons.Length);
            buttons[i].SetActive(true);
        }
    }

    public IEnumerator Collapse()
    {
        // Because this method is public, it can be started from elsewhere; it returns at once when
        // the menu is already collapsed.
        if (expand) yield break;

        expand = !expand;

        while (!animationFinished) { yield return null; }
        animationFinished = false;

        settingsButton.enabled = false;
        settingsImg.sprite = expandSprite;

        bg.DOSizeDelta(new Vector2(100, 100), 0.5f).OnComplete(() =>
        {
            animationFinished = true;
            settingsButton.enabled = true;
        })
        .SetUpdate(true);

        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i].SetActive(false);
            yield return new WaitForSecondsRealtime(0.5f / buttons.Length);
        }
    }
}
