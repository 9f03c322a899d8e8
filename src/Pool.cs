/*
 * Shifts the pool along z at level start according to GM.level. Levels 5 to 8 move it 2 units and
 * levels up to 4 leave it in place. From level 9, a random offset from 0 to 2 is drawn once per
 * level and sublevel, saved, and reused on later loads so the layout stays the same.
 */
using System;
using UnityEngine;
using BayatGames.SaveGameFree;

public class Pool : MonoBehaviour
{
    public Tasks[] tasks1, tasks2, tasks3, tasks4, tasks5;
    public float[] duckPosZ;

    private GM GM;

    void Start ()
    {
        GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();

        if (GM.level > 4 && GM.level < 9)
        {
            transform.position += new Vector3(0, 0, 2);
        }

        else if (GM.level >= 9)
        {
            // The key joins level and sublevel; for example, level 9 sublevel 2 uses
            // "9-2_poolPosZ".
            if (!SaveGame.Exists(GM.level + "-" + GM.subLevel + "_poolPosZ"))
            {
                float randomSpacing = UnityEngine.Random.Range(0f, 2f);

                SaveGame.Save(GM.level + "-" + GM.subLevel + "_poolPosZ", randomSpacing);

                transform.position += new Vector3(0, 0, randomSpacing);
            }

            else
            {
                float posZ = SaveGame.Load(GM.level + "-" + GM.subLevel + "_poolPosZ", 0f);
                transform.position += new Vector3(0, 0, posZ);
            }
        }
    }
}
