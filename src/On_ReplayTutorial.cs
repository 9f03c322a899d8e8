/*
 * Resets saved progress so the tutorial plays again: it clears the shown flag, sets sublevel to 1,
 * turns off the start screen and reloads "s0".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_ReplayTutorial : MonoBehaviour
{
    public void OnTouch()
    {
        SaveGame.Save("tutorial_is_shown", false);
        SaveGame.Save("sublevel", 1);
        SaveGame.Save("show_start_screen", false);

        SceneManager.LoadScene("s0");
    }
}
