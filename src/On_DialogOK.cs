/*
 * Tapping OK loads scene "s0", replacing the current scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class On_DialogOK : MonoBehaviour
{
    public void OnTouch()
    {
        SceneManager.LoadScene("s0");
    }
}
