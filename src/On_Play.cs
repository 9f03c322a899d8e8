/*
 * Starts the game through the GM on the object tagged "GM", passing 0.75 to StartGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class On_Play : MonoBehaviour
{
    public void OnTouch ()
    {
        GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().StartGame(0.75f);
    }
}
