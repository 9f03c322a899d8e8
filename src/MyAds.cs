/*
 * Keeps one object alive across scenes and forwards ad requests to VoodooSauce, skipping them in a
 * test app. A finished rewarded video levels the player up through GM.
 */
using System.Collections;
using UnityEngine;
using BayatGames.SaveGameFree;

public class MyAds : MonoBehaviour //attach to empty object
{
    private bool isTestApp = false;
    IEnumerator Start() // Called when the script is first executed 
    {
        DontDestroyOnLoad(gameObject);
        // Until this wait ends and the flag loads, isTestApp is false, so ads still show.
        yield return new WaitForSeconds(1.0f);
        isTestApp = SaveGame.Load<bool>("is_test_app");
    }

    public void ShowInterstitial()
    {
        if (!isTestApp)
        {
            VoodooSauce.ShowInterstitial(null, false);
        }
    }
    public void ShowRewardedVideo()
    {
        if (!isTestApp)
        {
            VoodooSauce.ShowRewardedVideo((completed) => {
                if (completed)
                {
                    GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().LevelUpOnRewardVideoFinished();
                }
            });
        }
    }
}
