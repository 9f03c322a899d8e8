/*
 * Asks the MyAds component on the object tagged "MyAds" for an interstitial, then reloads scene
 * "s0" at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class On_Restart : MonoBehaviour
{
    public void touch()
    {
        GameObject.FindGameObjectWithTag("MyAds").GetComponent<MyAds>().ShowInterstitial();
        SceneManager.LoadScene("s0");
    }
}
