/*
 * Startup scene logic. Awake registers a purchase delegate. The Start coroutine then saves the
 * test-app flag, requests a banner, caps the frame rate at 60, writes save keys, waits two seconds
 * and loads scene "s0". A missing "sound_on" key marks the first run, so the full defaults are
 * written only once. Most saves are separated by a one-frame yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;
using UnityEngine.Purchasing;

class TestPurchaseDelegate : IPurchaseDelegate
{
    public void OnInitializeSuccess()
    {

    }

    public void OnInitializeFailure(InitializationFailureReason reason)
    {

    }

    public void OnPurchaseComplete(string productId)
    {

    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
    {

    }
}


public class SZero : MonoBehaviour
{

    public GameObject dialog;



    void Awake()
    {
        VoodooSauce.RegisterPurchaseDelegate(new TestPurchaseDelegate());

    }

    IEnumerator Start()
    {
        // This is fixed at false, so "is_test_app" is saved as false and the banner branch below
        // always runs.
        bool IS_TEST_APP = false;

        SaveGame.Save<bool>("is_test_app", IS_TEST_APP);

        yield return null;

        // show banner
        if (!IS_TEST_APP)
        {
            VoodooSauce.ShowBanner(null);
        }
        


        Application.targetFrameRate = 60;

        // is first run?
        if (!SaveGame.Exists("sound_on"))
        {
            SaveGame.Save<bool>("v1_4_4", true);
            yield return null;
            SaveGame.Save<bool>("sound_on", true);
            yield return null;
            SaveGame.Save<bool>("vibrate_on", true);
            yield return null;
            SaveGame.Save<int>("level", 1);
            yield return null;
            SaveGame.Save<int>("sublevel", 1);
            yield return null;
            SaveGame.Save<bool>("tutorial_is_shown", false);
            yield return null;
            SaveGame.Save<bool>("show_start_screen", true);
        }
        else
        {
            // Returning players keep their sound, vibration, level and tutorial keys. Only these
            // three keys are rewritten, and "show_ring" is reset to -1.
            SaveGame.Save<bool>("v1_4_4", true);
            yield return null;
            SaveGame.Save<bool>("show_start_screen", true);
            yield return null;
            SaveGame.Save<int>("show_ring", -1);
        }



        yield return new WaitForSeconds(2f);

        SceneManager.LoadScene("s0");

    }


}
