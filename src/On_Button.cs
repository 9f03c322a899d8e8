/*
 * Handles several settings and menu actions in one button component, chosen by which of its bool
 * flags is set; only the first true flag in a fixed order acts. Start restores the saved look of
 * the sound and vibration toggles, and mutes the audio sources listed on the GM object when sound
 * is saved as off. OnEnable re-arms the click guard and greys out the restore button once premium
 * is reported. touch performs the action, saving each toggle through SaveGame and copying it onto
 * GM.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;
using DG.Tweening;

public class On_Button : MonoBehaviour
{
    public bool isRate, isShare, isFB, isSound, isVibrate, isCredits, isPolicy;
    public Image sound;
    public Sprite soundOn, soundOff;
    public Image vibrate;
    public Sprite vibrateOn, vibrateOff;
    public bool isNoAds, isRestoreIAP;

    /// <summary>
    /// Cleared by the asynchronous applicability callback in Start, so later OnEnable calls keep
    /// the policy button hidden.
    /// </summary>
    private bool isPolicyApplicable = true;

    void Start()
    {
        // check if sound is ON
        if (isSound)
        {
            // A missing key loads as false, so on a first run sound counts as off and every listed
            // source is muted.
            bool soundIsON = SaveGame.Load("sound_on", false);
            if (!soundIsON)
            {
                AudioSource[] allAudios = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios;
                foreach (AudioSource audio in allAudios)
                {
                    audio.mute = true;
                }
                sound.sprite = soundOff;
            }
        }
        // check if vibration is ON
        else if (isVibrate)
        {
            bool vibrateIsON = SaveGame.Load("vibrate_on", false);
            if (!vibrateIsON)
            {
                vibrate.sprite = vibrateOff;
            }
        }
        // check if data policy is applicable with Voodoo SDK
        else if (isPolicy)
        {
            // The callback may arrive after Start returns; until it reports false, the button
            // stays visible.
            VoodooSauce.RequestGdprApplicability((isApplicable) => {
                if (!isApplicable)
                {
                    gameObject.SetActive(false);
                    isPolicyApplicable = false;
                }
            });
        }
    }

    void OnEnable()
    {
        isClicked = false;

        if (isPolicy && !isPolicyApplicable) { gameObject.SetActive(false); return; }

        //  check if IAP is restored
        if (isRestoreIAP && VoodooSauce.IsPremium())
        {
            // Marks the restore action as used so touch ignores it. The zero-duration fades set
            // the alpha of the button and its first child image to 0.15 at once.
            isClicked = true;
            GetComponent<Image>().DOFade(0.15f, 0);
            transform.GetChild(0).GetComponent<Image>().DOFade(0.15f, 0);
        }
    }

    /// <summary>
    /// One-shot guard for the policy and restore actions. It is reset in OnEnable and set by touch
    /// or by a premium state.
    /// </summary>
    bool isClicked;

    public void touch()
    {
        if (isRate)
        {
            SaveGame.Save("rated_already", true);
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.welraria.purplediver");
        }

        else if (isShare)
        {
            NativeShare.Share("PURPLE DIVER game: http://play.google.com/store/apps/details?id=com.welraria.purplediver", null, null, "", "text/html", false, "Select sharing app");
        }

        else if (isFB)
        {
            Application.OpenURL("https://facebook.com/WelraRia");
        }

        else if (isSound)
        {
            // The saved value, not the sprite, decides the direction. A missing key reads as
            // false, so the first tap on a fresh install turns sound on.
            if (SaveGame.Load("sound_on", false))
            {
                sound.sprite = soundOff;
                SaveGame.Save("sound_on", false);
                GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().soundIsOn = false;
                AudioSource[] allAudios = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios;
                foreach (AudioSource audio in allAudios)
                {
                    audio.mute = true;
                }
            }

            else
            {
                sound.sprite = soundOn;
                SaveGame.Save("sound_on", true);
                GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().soundIsOn = true;
                AudioSource[] allAudios = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios;
                foreach (AudioSource audio in allAudios)
                {
                    audio.mute = false;
                }
            }
        }

        else if (isVibrate)
        {
            if (SaveGame.Load("vibrate_on", false))
            {
                vibrate.sprite = vibrateOff;
                SaveGame.Save("vibrate_on", false);
                GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().vibrateIsOn = false;
            }

            else
            {
                vibrate.sprite = vibrateOn;
                SaveGame.Save("vibrate_on", true);
                GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().vibrateIsOn = true;
            }
        }

        else if (isCredits)
        {
            SceneManager.LoadScene("sCredits");
        }

        else if (isPolicy && !isClicked)
        {
            // After one call this branch does nothing until the object is disabled and enabled
            // again.
            VoodooSauce.ShowGDPRSettings(null);
            isClicked = true;
        }

        else if (isRestoreIAP && !isClicked)
        {
            VoodooSauce.RestorePurchases();
            isClicked = true;
        }
    }
}
