/*
 * Saves the show_start_screen flag as true, then loads scene s0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_Back : MonoBehaviour
{
    public void OnTouch()
    {
        SaveGame.Save("show_start_screen", true);
        SceneManager.LoadScene("s0");
    }
}
