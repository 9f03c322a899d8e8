/*
 * Moves a UI element endlessly to a random offset within 9 units on each axis, pauses 0 to 2 s,
 * moves it back to center, and pauses 0 to 1 s.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eyes : MonoBehaviour
{
	public RectTransform rect;
	IEnumerator Start()
	{
		while(true)
        {
			float x = Random.Range(-9f, 9f);
			float y = Random.Range(-9f, 9f);
			rect.DOAnchorPos(new Vector2(x, y), 1f);
			yield return new WaitForSeconds(Random.value * 2);
			rect.DOAnchorPos(new Vector2(0, 0), 1f);
			yield return new WaitForSeconds(Random.value * 1);
		}
    }
}
