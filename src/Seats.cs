/*
 * Attaching this component adds no behaviour, because Start and Update have empty bodies.
 */
using UnityEngine;
using BayatGames.SaveGameFree;

public class Seats : MonoBehaviour
{
    void Start ()
    {
        
    }

	void Update ()
    {

	}
}
