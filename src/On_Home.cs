/*
 * Saves the flag asking for the start screen, then goes back to scene "s0".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_Home : MonoBehaviour
{
    public void OnTouch()
    {
        SaveGame.Save("show_start_screen", true);
        SceneManager.LoadScene("s0");
    }
}
