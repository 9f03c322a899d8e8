/*
 * Saves the flag asking for the start screen, then reloads scene "s0" so that flag is read there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_ButtonFlipSelect : MonoBehaviour
{
    public void OnTouch()
    {
        SaveGame.Save("show_start_screen", true);
        SceneManager.LoadScene("s0");
    }
}
