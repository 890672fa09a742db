/*
 * Saves the music, sound and Play Games choices and keeps each pair of on/off buttons in step with
 * them. PlayerPrefs "music" and "sound" hold 0 for enabled and 1 for disabled, and GetInt returns
 * 0 for a missing key, so a first run starts with both enabled. Start replays the stored choices
 * through the same toggle methods the buttons call, then refreshes the Play Games buttons from the
 * current authentication state. MainMenu also calls SoundSettings when its scene starts.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.EventSystems;

using Firebase.Messaging;
using Firebase;

public class GameSettings : MonoBehaviour {

    public GameObject settings;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;

    public GameObject gPGOn;
    public GameObject gPGOff;

    public AudioSource musicSource;
    public GameObject gameSounds;

    public Transform music;

    public MainMenuEvents googleplayGames;

    void Start () {
        SoundSettings();
        StartCoroutine(GPGSettings());
    }

    /// <summary>
    /// Each toggle method writes the preference, changes playback, then swaps the two buttons so
    /// the visible one offers the opposite action.
    /// </summary>
    public void musicSourceOn()
    {
        musicSource.Play();
        PlayerPrefs.SetInt("music", 0);

        musicOff.SetActive(true);
        musicOn.SetActive(false);
    }

    public void musicSourceOff()
    {
        PlayerPrefs.SetInt("music", 1);
        musicSource.Stop();

        musicOn.SetActive(true);
        musicOff.SetActive(false);
    }

    public void soundOffOverOn()
    {
        PlayerPrefs.SetInt("sound", 1);
        // Sound effects are switched as a group by activating or deactivating the whole gameSounds
        // object.
        gameSounds.SetActive(false);
        soundOn.SetActive(true);
        soundOff.SetActive(false);
    }

    public void soundOnOverOff()
    {
        PlayerPrefs.SetInt("sound", 0);
        gameSounds.SetActive(true);
        soundOff.SetActive(true);
        soundOn.SetActive(false);
    }

    public void StoryingMusicSetting()
    {
		
    }

    /// <summary>
    /// A stored value other than 0 or 1 matches neither branch, so that setting and its buttons are
    /// left as they are.
    /// </summary>
    public void SoundSettings()
    {
		
        if (PlayerPrefs.GetInt("music") == 0)
        {
            musicSourceOn();
        }else if (PlayerPrefs.GetInt("music") == 1)
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
            musicSourceOff();
        }

        if (PlayerPrefs.GetInt("sound") == 0)
        {
            gameSounds.SetActive(true);
            soundOnOverOff();
        } else if (PlayerPrefs.GetInt("sound") == 1)
        {
            gameSounds.SetActive(false);
            soundOffOverOn();
        }
    }

    /// <summary>
    /// Sign-in finishes after SignIn returns, so GPGStatus waits for it before GPGSettings reads
    /// the authentication state.
    /// </summary>
    public void GPGLog()
    {
        googleplayGames.SignIn();
        gPGOn.SetActive(true);
        gPGOff.SetActive(false);
        StartCoroutine(GPGStatus());

    }

    /// <summary>
    /// Polls once per frame and refreshes the buttons only after authentication succeeds; until
    /// then the buttons keep the state GPGLog set.
    /// </summary>
    IEnumerator GPGStatus()
    {
        while (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            yield return null;
        }
        yield return StartCoroutine(GPGSettings());
    }

    /// <summary>
    /// When authenticated, gPGOff is shown and gPGOn hidden; otherwise the reverse. The yield lets
    /// both Start and GPGStatus run this as a coroutine.
    /// </summary>
    IEnumerator GPGSettings()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            gPGOn.SetActive(false);
            gPGOff.SetActive(true);
        }else if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            gPGOn.SetActive(true);
            gPGOff.SetActive(false);
        }
        
        yield return null;
        
    }

    public void OnBack()
    {
        settings.SetActive(false);
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.studio.example/docs/policyPrivacy.html");
    }

    public void FeedBack()
    {
        Application.OpenURL("http://www.studio.example/#get-in-touch");
    }
}
