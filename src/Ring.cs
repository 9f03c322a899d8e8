using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BayatGames.SaveGameFree;

public class Ring : MonoBehaviour
{
    GM GM;

    IEnumerator Start()
    {
        GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();

        // No ring before level 7 or in levels with more than one goal.
        if (GM.level < 7 || GM.goals.Length > 1)
        {
            Destroy(gameObject);
        }

        else if (Time.timeSinceLevelLoad < 3)
        {
            // check if level has already the ring, if not, pick randomly
            showRing = SaveGame.Load<int>("show_ring");

            // ring isnt show yet (-1)
            if (showRing == -1)
            {
                // 10% chance of no ring (0), otherwise 1; the choice is saved so retries match.
                showRing = Random.value > 0.9f ? 0 : 1;

                // every level 7-1 has a ring
                if (GM.level == 7 && GM.subLevel == 1)
                {
                    showRing = 1;
                }

                // save the ring if its shown on this subLevel or not
                SaveGame.Save("show_ring", showRing);

                if (showRing == 0) Destroy(gameObject);
            }

            // ring has been checked if it should be shown or not
            else
            {
                if (showRing == 0) Destroy(gameObject);
            }
        }

        // Destroy acts at frame end, so this still runs; starts at zero scale to pop in.
        transform.localScale = Vector3.zero;

        // One frame's wait gives Pool.Start time to move the pool before its position is read.
        yield return null;

        float spawnY = GM.pool_cs.transform.position.y + 1;
        // Z lands 1.5 to 4.5 past the pool's Z minus 3, i.e. -1.5 to +1.5 around the pool.
        float spawnZ = Random.Range(1.5f, 4.5f) + (GM.pool_cs.transform.position.z - 3);

        transform.position = new Vector3(-5, spawnY, spawnZ);

        transform.DOScale(Vector3.one * (GM.level < 15 ? 1.25f : 1f), 1).SetEase(Ease.OutBounce);

        transform.DOMoveX(5f, 10).OnComplete(() =>
            {
                // Spawns the next ring before this one shrinks away, so rings keep crossing.
                Instantiate(gameObject);

                transform.DOScale(Vector3.zero, 1).SetEase(Ease.InBounce).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            });
    }

    int showRing;
}
