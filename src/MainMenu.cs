/*
 * Drives the main menu scene. It loads saved progress from PlayerPrefs and shows either the plain
 * menu or, when the "retry" flag is 1, the end-of-run screen with a counting-up score and coin
 * total. Panel methods are called from buttons and share state only through which panels are
 * active, because back() and Select() pick their action by checking activeSelf in a fixed order.
 * Two cameras alternate: UICameraON renders the flat panels and MainCameraON the 3D character and
 * boat models. The chosen character and boat indexes are static and saved under "characterNumber"
 * and "boatNumber".
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI; 

using UnityEngine.Purchasing;
using GooglePlayGames;

using UnityEngine.Advertisements;

using Firebase.Messaging;
using Firebase;
using DG.Tweening;
using Stores;

public class MainMenu : MonoBehaviour {

    /// <summary>
    /// Parent of every character model; only the child at the chosen index is left active.
    /// </summary>
    public Transform characterPack;

    public Transform boatPack;

    public GameObject playButton;

    public GameObject gamePlay;
    public GameObject mainMenu;
    public GameObject retryPanel;
    public GameObject mePanal;
    public GameObject mainMenuStats;
    public GameObject characterSelectionMenu;
    public GameObject charSelectionPanel;
    public GameObject shopPanel;
    public GameObject settingMenu; 
    public GameObject mainMenuButtons;
    public GameObject boatMenu;
    public GameObject boatSelectionPanel;
    public GameObject rewardPanel;
    public GameObject freeCoinPanel;
    public GameObject lockDescription;
    public GameObject quitPanel; 
    public GameObject quitDialouge;
    public GameObject adDialouge;

    public GameObject rewardWinEffectPanel;
    public GameObject freeCoinsWinEffectPanel;
    public GameObject doubleCoinsWinEffectPanel;

    public GameObject rateUsPanel;

    public GameObject maxScorePanel;
    public GameObject sharePanel;

    public GameObject powerUpsMenu;
    public GameObject storeMenu;

    public GameObject successfulPurchasePanel;

    /// <summary>
    /// Static, so the index is shared by every MainMenu instance and outlives a scene reload; it
    /// must be a valid index into both character and maxScoreCharacter.
    /// </summary>
    public static int characterNumber;
    /// <summary>
    /// Static like characterNumber, and must be a valid index into boat.
    /// </summary>
    public static int boatNumber;

    public Text currentCoinsText;
    public Text currentShieldsText;
    public Text currentLifeJacketText;

    public Text gamePlayCoinsText;
    public Text gameplayScoreText;
    public Text totalCoinsText;

    public Text maxScoreText;

    public Text highestScoreText;

    public GameObject[] character;
    public GameObject[] boat;
    public GameObject[] maxScoreCharacter;

    public Camera lV_MenuCamera;
    public Camera uICamera;

    public Canvas mainMenuCanvas;

    public Transform enviornment;
    public Transform enviornment1;
    public Vector3 env_Transform;
    public Vector3 env1_transform;
    bool env_Pos_Bool;
    bool istBool;
	
	 public Button characterButton;
    public Button boatsMenuButton;
    public Button storeButton;
    public Button powerUpButton;
    public Button rewardButton;
    public Button freeCoinsButton;

    public GameObject selectedButton;

   	/// <summary>
   	/// Tint for unselected tab buttons; selected_BS marks the active tab.
   	/// </summary>
   	public Color normal_BS;
	public Color selected_BS;
	 

    public Text shieldTextMainMenu;
    public Text scoreTextMainMenu;

    /// <summary>
    /// startScore and startCoins are the displayed values that Update counts up toward currentScore
    /// and currentCoins; both begin at 0.
    /// </summary>
    int startScore;
    int currentScore;
    int maxScore;

    int startCoins;
    int currentCoins;
    int totalCoins;
    int totalLifeJackets;
    int totalShields;

    /// <summary>
    /// Set only on the end-of-run path in Start, and cleared by Update once each count-up reaches
    /// its target.
    /// </summary>
    bool countScoreBool;
    bool countCoinBool;

    bool playButtonBool;
	
	public Animator playerAnimator;

    FBScript fBScript;


    public AudioSource highestScore; 

    public AudioSource barkSound;

    public Text testText;


    /// <summary>
    /// True while the quit panel shows the ad dialog opened by MoreGames, so QuitYes closes the
    /// panel instead of quitting.
    /// </summary>
    public bool moreGamesBool;



    // Use this for initialization
    void Start () {
        
        // Purchasing is initialized first so the shop is ready by the time it can be opened.
        shopPanel.GetComponent<CompleteProject.Purchaser>().InitializePurchasing();

        currentCoins = UnityEngine.PlayerPrefs.GetInt("gamePlayCoins");
        currentScore = UnityEngine.PlayerPrefs.GetInt("currentScore");
        maxScore = UnityEngine.PlayerPrefs.GetInt("maxScore");

        totalCoins = UnityEngine.PlayerPrefs.GetInt("totalCoins");
        totalShields = UnityEngine.PlayerPrefs.GetInt("totalShields");
        totalLifeJackets = UnityEngine.PlayerPrefs.GetInt("lifeJackets");

        characterNumber = UnityEngine.PlayerPrefs.GetInt("characterNumber");
        boatNumber = UnityEngine.PlayerPrefs.GetInt("boatNumber");
        
        fBScript = GetComponent<FBScript>();
       
        

        // A "retry" value of 1 means the scene was loaded after a run ended. The flag is reset at
        // once so that a later load shows the normal menu.
        if (UnityEngine.PlayerPrefs.GetInt("retry") == 1)
        {
            UICameraON();
            countScoreBool = true;
            countCoinBool = true;

            retryPanel.SetActive(true);
            UnityEngine.Time.timeScale = 1;
            UnityEngine.PlayerPrefs.SetInt("retry", 0);


            // GameManager must be on the same object as this component.
            GetComponent<GameManager>().ShowEndMenu();
            
            // A new record is saved and then read back, so maxScore matches the stored value used
            // further down.
            if (maxScore < currentScore)
            {
                UnityEngine.PlayerPrefs.SetInt("maxScore", currentScore);
                maxScore = UnityEngine.PlayerPrefs.GetInt("maxScore");

                maxScorePanel.SetActive(true);
                highestScore.Play();

                // Only the current character's record model is left active; OffHighestScore hides
                // it again.
                for (int i = 0; i < maxScoreCharacter.Length; i++)
                {
                    maxScoreCharacter[i].SetActive(false);
                }
                maxScoreCharacter[characterNumber].SetActive(true);

                highestScoreText.text = maxScore.ToString();
                
            }

            // The counter is read before it is incremented, so the rate prompt appears on the 1st,
            // 11th and 101st end screen (stored counts 0, 10 and 100).
            int playGameNo = UnityEngine.PlayerPrefs.GetInt("gamePlayNo");

            if (playGameNo == 0 || playGameNo == 10 || playGameNo == 100)
            {
                rateUsPanel.SetActive(true);
            }

            UnityEngine.PlayerPrefs.SetInt("gamePlayNo", playGameNo + 1);

        }
        else
        {

            MainCameraON();

            // Time scale is set to 1 on both paths so that animations, Invoke and WaitForSeconds
            // in the menu run.
            UnityEngine.Time.timeScale = 1;

        }




        // Every child is hidden before the saved one is shown, so exactly one character model
        // stays visible; boats are handled the same way below.
        foreach (Transform child in characterPack)
        {
            child.gameObject.SetActive(false);
        }
        character[characterNumber].SetActive(true);

        foreach (Transform child in boatPack)
        {
            child.gameObject.SetActive(false);
        }
        boat[boatNumber].SetActive(true);

       
        // Applies the stored music and sound choices through GameSettings.
        settingMenu.GetComponent<GameSettings>().SoundSettings();

        

        charSelectionPanel.SetActive(false);

        byte[][] leakSomemem = new byte[1024][];
        for (int i = 0; i < 1024; i++)
            leakSomemem[i] = new byte[1024];
        leakSomemem = null;

        // Scores below 100 get three leading zeros, so 42 becomes "00042" and 7 becomes "0007";
        // 100 and above are shown unchanged.
        if (UnityEngine.PlayerPrefs.GetInt("maxScore") < 100)
        {
            scoreTextMainMenu.text = "000" + maxScore.ToString();
        }
        else
        {
            scoreTextMainMenu.text = maxScore.ToString();
        }

        currentCoinsText.text = totalCoins.ToString();
        currentShieldsText.text = totalShields.ToString();
        currentLifeJacketText.text = totalLifeJackets.ToString();

        gamePlayCoinsText.text = currentCoins.ToString();
        gameplayScoreText.text = currentScore.ToString();
        totalCoinsText.text = totalCoins.ToString();

        maxScoreText.text = maxScore.ToString();
        shieldTextMainMenu.text = totalShields.ToString();

        playButtonBool = false;

        // Takes the animator from the character that was just activated.
        playerAnimator = character[characterNumber].GetComponent<Animator>();
        
        // Bark restarts itself, so this single call keeps the bark repeating for the life of the
        // object.
        StartCoroutine(Bark());


       


        moreGamesBool = false;
        
    }

    // Update is called once per frame
    void Update()
    {
		
		
		

        // GetKeyDown is true only on the frame the key goes down, so one press of the back
        // button acts once however long it is held.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back closes the shop or the character/boat screen. With neither open, it opens the
            // quit dialog and clears moreGamesBool so that QuitYes exits the app.
            if (shopPanel.activeSelf)
            {
                back();
            }
            else if (mePanal.activeSelf)
            {
                back();
            }
            else
            {
                quitPanel.SetActive(true);
                quitDialouge.SetActive(true);
                moreGamesBool = false;
                
            }
        }

        // The count-up advances one step per frame, so its speed depends on frame rate. The step
        // grows with the target to keep large totals short: 1200 coins uses steps of 15 and is
        // reached in 80 frames, while 25000 uses steps of 10000 and takes three.
        if (countCoinBool)
        {
            if (startCoins < currentCoins)
            {
                if (currentCoins < 500)
                {
                    startCoins += 10;
                }
                else if (currentCoins < 2000 && currentCoins >= 500)
                {
                    startCoins += 15;
                }
                else if (currentCoins < 3000 && currentCoins >= 2000)
                {
                    startCoins += 20;
                }
                else if (currentCoins < 5000 && currentCoins >= 3000)
                {
                    startCoins += 25;
                }
                else if (currentCoins < 8000 && currentCoins >= 5000)
                {
                    startCoins += 70;
                }
                else if (currentCoins < 11000 && currentCoins >= 8000)
                {
                    startCoins += 100;
                }
                else if (currentCoins < 15000 && currentCoins >= 11000)
                {
                    startCoins += 130;
                }
                else if (currentCoins < 20000 && currentCoins >= 15000)
                {
                    startCoins += 1000;
                }
                else if (currentCoins >= 20000)
                {
                    startCoins += 10000;
                }
                gamePlayCoinsText.text = startCoins.ToString();

            }
            else if (startCoins >= currentCoins)
            {
                // When the shown value reaches or passes the target, the exact saved value
                // replaces it. A last step that goes past the target is corrected on the next
                // frame.
                gamePlayCoinsText.text = UnityEngine.PlayerPrefs.GetInt("gamePlayCoins").ToString();
                countCoinBool = false;
            }
        }

        // The score count-up works like the coin count-up, with its own bands; a target of 250
        // steps by 30, reaches 270 after nine frames, and then shows 250.
        if (countScoreBool)
        {
            if (startScore < currentScore)
            {
                if (currentScore < 100)
                {
                    startScore += 10;
                }
                else if (currentScore < 300 && currentScore >= 100)
                {
                    startScore += 30;
                }
                else if (currentScore < 500 && currentScore >= 300)
                {
                    startScore += 40;
                }
                else if (currentScore < 2000 && currentScore >= 500)
                {
                    startScore += 50;
                }
                else if (currentScore < 3000 && currentScore >= 2000)
                {
                    startScore += 60;
                }
                else if (currentScore < 5000 && currentScore >= 3000)
                {
                    startScore += 70;
                }
                else if (currentScore < 8000 && currentScore >= 5000)
                {
                    startScore += 80;
                }
                else if (currentScore < 11000 && currentScore >= 8000)
                {
                    startScore += 110;
                }
                else if (currentScore < 15000 && currentScore >= 11000)
                {
                    startScore += 150;
                }
                else if (currentScore < 20000 && currentScore >= 15000)
                {
                    startScore += 200;
                }
                else if (currentScore >= 20000)
                {
                    startScore += 10000;
                }
                gameplayScoreText.text = startScore.ToString();

            }
            else if (startScore >= currentScore)
            {
                gameplayScoreText.text = UnityEngine.PlayerPrefs.GetInt("currentScore").ToString();
                countScoreBool = false;
            }
        }
    }

    /// <summary>
    /// Clears the retry flag when a run starts, so the end-of-run screen appears only if the flag
    /// is set to 1 again.
    /// </summary>
    public void Play()
    {
        mainMenu.SetActive(false);
        gamePlay.SetActive(true);

        UnityEngine.Time.timeScale = 1;

        UnityEngine.PlayerPrefs.SetInt("retry", 0);

    }

    /// <summary>
    /// Opens the character/boat screen with the UI camera, starting on the character tab.
    /// </summary>
    public void Me()
    {
        mainMenuStats.SetActive(true);        
        mePanal.SetActive(true);

        characterSelectionMenu.SetActive(true);

        UICameraON();
        Characters();

          


    }

    public void Characters()
    {
        UnityEngine.Debug.Log("characters menu is selected");

        rewardPanel.SetActive(false);
        boatMenu.SetActive(false);
        boatSelectionPanel.SetActive(false);

        characterSelectionMenu.SetActive(true);
        charSelectionPanel.SetActive(true);
        lockDescription.SetActive(false);


		
    }

    /// <summary>
    /// subPanels hides the main buttons and 3D models, and the shop then opens on the power-ups
    /// tab.
    /// </summary>
    public void ShopButton()
    {
        UICameraON();
        subPanels();
        PowerUpsSelection();

		
		storeButton.GetComponent<Image>().color = normal_BS;
		powerUpButton.GetComponent<Image>().color= selected_BS;
		 freeCoinsButton.GetComponent<Image>().color= normal_BS;

        


    }

    /// <summary>
    /// Switches to the boat tab and closes the character panels, so back() finds boatSelectionPanel
    /// rather than charSelectionPanel active.
    /// </summary>
    public void BoatSelection()
    {
		characterButton.GetComponent<Image>().color = normal_BS;
		boatsMenuButton.GetComponent<Image>().color= selected_BS;
		rewardButton.GetComponent<Image>().color = normal_BS;

        rewardPanel.SetActive(false);
        characterSelectionMenu.SetActive(false);
        charSelectionPanel.SetActive(false);
        boatMenu.SetActive(true);
        boatSelectionPanel.SetActive(true);
        lockDescription.SetActive(false);
		
    }

    public void PowerUpsSelection()
    {
		storeButton.GetComponent<Image>().color = normal_BS;
		powerUpButton.GetComponent<Image>().color = selected_BS;
		 freeCoinsButton.GetComponent<Image>().color= normal_BS;

        storeMenu.SetActive(false);
        powerUpsMenu.SetActive(true);
        freeCoinPanel.SetActive(false);
        
    }

    public void StoreSelection()
    {
		storeButton.GetComponent<Image>().color = selected_BS;
		powerUpButton.GetComponent<Image>().color = normal_BS;
		 freeCoinsButton.GetComponent<Image>().color= normal_BS;

        storeMenu.SetActive(true);
        powerUpsMenu.SetActive(false);
        freeCoinPanel.SetActive(false);
        
    }

    /// <summary>
    /// Unlike the other tabs, this also activates powerUpsMenu, which back() checks when deciding
    /// what to close.
    /// </summary>
    public void RewardButton()
    {
        charSelectionPanel.SetActive(false);
        characterSelectionMenu.SetActive(false);
        powerUpsMenu.SetActive(true);
        boatMenu.SetActive(false);
        rewardPanel.SetActive(true);
        lockDescription.SetActive(false);

		
		characterButton.GetComponent<Image>().color = normal_BS;
		boatsMenuButton.GetComponent<Image>().color= normal_BS;
		rewardButton.GetComponent<Image>().color = selected_BS;

        
    }

    /// <summary>
    /// Opens the free-coins panel on top of the current shop tab without hiding the other tabs.
    /// </summary>
    public void FreeCoins()
    {

        freeCoinPanel.SetActive(true);

		
		freeCoinsButton.GetComponent<Image>().color= selected_BS;
		 powerUpButton.GetComponent<Image>().color= normal_BS;
		 storeButton.GetComponent<Image>().color= normal_BS;

    }

    /// <summary>
    /// Branches are tried in order and only the first match runs, so the character panel wins over
    /// the boat panel, and both win over the shop-type panels. Leaving the character or boat screen
    /// reloads the saved index, so only a choice stored by Select survives and the model shown
    /// while browsing is replaced.
    /// </summary>
    public void back()
    {
        if (charSelectionPanel.activeSelf)
        {
            charSelectionPanel.SetActive(false);
            characterSelectionMenu.SetActive(false);
            boatMenu.SetActive(false);
            boatSelectionPanel.SetActive(false);

            mePanal.SetActive(false);
            mainMenuButtons.SetActive(true);
            UnityEngine.Debug.Log("back from character");

            characterPack.gameObject.SetActive(true);

            foreach (Transform child in characterPack)
            {
                child.gameObject.SetActive(false);
            }

            characterNumber = UnityEngine.PlayerPrefs.GetInt("characterNumber");
            character[characterNumber].SetActive(true);
            MainCameraON();

        }
        else if (boatSelectionPanel.activeSelf)
        {
            charSelectionPanel.SetActive(false);
            characterSelectionMenu.SetActive(false);
            boatMenu.SetActive(false);
            boatSelectionPanel.SetActive(false);

            UnityEngine.Debug.Log("back from boat");

            boatNumber = UnityEngine.PlayerPrefs.GetInt("boatNumber");
            boatPack.gameObject.SetActive(true);

            foreach (Transform child in boatPack)
            {
                child.gameObject.SetActive(false);
            }
            boat[boatNumber].SetActive(true);

            mePanal.SetActive(false);
            MainCameraON();
        }
        else if (powerUpsMenu.activeSelf || storeMenu.activeSelf || retryPanel.activeSelf || freeCoinPanel.activeSelf || rewardPanel.activeSelf || settingMenu.activeSelf)
        {
            // Closes every shop, reward, retry and settings overlay, and brings back the main
            // buttons and the 3D packs that subPanels hid.
            mePanal.SetActive(false);

            storeMenu.SetActive(false);
            settingMenu.SetActive(false);

            successfulPurchasePanel.SetActive(false); 
            freeCoinPanel.SetActive(false);
            rewardPanel.SetActive(false);
            retryPanel.SetActive(false);

            doubleCoinsWinEffectPanel.SetActive(false);
            freeCoinsWinEffectPanel.SetActive(false);
            rewardWinEffectPanel.SetActive(false);

            MainCameraON();

            UnityEngine.Time.timeScale = 1;

            
            shopPanel.SetActive(false);
            mainMenuButtons.SetActive(true);

            characterPack.gameObject.SetActive(true);
            boatPack.gameObject.SetActive(true);

            sharePanel.SetActive(false);

            UnityEngine.Debug.Log("back from power, store, retry and free coins panel");
        }
        else
        {
            // Fallback for any other state: closes the remaining overlays and returns to the 3D
            // camera.
            mePanal.SetActive(false);
            shopPanel.SetActive(false);
            retryPanel.SetActive(false);

            MainCameraON();
        }

        // The lock description is closed whichever branch ran.
        lockDescription.SetActive(false);
    }

    /// <summary>
    /// Saves the current static index for whichever selection panel is open and shows that model
    /// alone; with neither panel open, nothing is saved.
    /// </summary>
    public void Select()
    {

        if (charSelectionPanel.activeSelf)
        {
            foreach (Transform child in characterPack)
            {
                child.gameObject.SetActive(false);
            }
            character[characterNumber].SetActive(true);
            UnityEngine.PlayerPrefs.SetInt("characterNumber", characterNumber);

            UnityEngine.Debug.Log("char selection is done at number " + characterNumber);

            selectedButton.SetActive(true);

        }
        else if (boatSelectionPanel.activeSelf)
        {
            foreach (Transform child in boatPack)
            {
                child.gameObject.SetActive(false);
            }
            boat[boatNumber].SetActive(true);
            UnityEngine.PlayerPrefs.SetInt("boatNumber", boatNumber);

            UnityEngine.Debug.Log("boat selection is done at number " + boatNumber);
        }
    }

    /// <summary>
    /// Hides the main buttons and models before showing the shop; back() restores them. Coins are
    /// read again from PlayerPrefs, because totalCoins is only loaded in Start.
    /// </summary>
    public void subPanels()
    {
        UICameraON();
        mainMenuButtons.SetActive(false);

        characterPack.gameObject.SetActive(false);
        boatPack.gameObject.SetActive(false);

        shopPanel.SetActive(true);

        currentCoinsText.text = UnityEngine.PlayerPrefs.GetInt("totalCoins").ToString();
    }

    public void Settings()
    {
        
        settingMenu.SetActive(true);

        UICameraON();
        

        
    }

    /// <summary>
    /// moreGamesBool decides whether Yes quits the app or only closes the ad dialog opened by
    /// MoreGames.
    /// </summary>
    public void QuitYes()
    {

        if (moreGamesBool)
        {
            quitPanel.SetActive(false);
            
        }
        else if (!moreGamesBool){
            Application.Quit();
        }
       
    }

    public void QuitNo()
    {
        quitPanel.SetActive(false);
    }

    

    public void RateUsYes()
    {
        rateUsPanel.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void RateUsNo()
    {
        rateUsPanel.SetActive(false); 
    }

    /// <summary>
    /// Unity calls this after a scene loads. For scene index 1, PB runs after two seconds of scaled
    /// time.
    /// </summary>
    void OnLevelWasLoaded(int level)
    { 
        if (level == 1)
        {
            Invoke("PB", 2f);
        } 
    }

    /// <summary>
    /// Shows the play button and reads the coin, shield and life-jacket counts again from
    /// PlayerPrefs.
    /// </summary>
    void PB()
    {
        playButton.SetActive(true);

        currentCoinsText.text = UnityEngine.PlayerPrefs.GetInt("totalCoins").ToString();
        currentShieldsText.text = UnityEngine.PlayerPrefs.GetInt("totalShields").ToString();
        currentLifeJacketText.text = UnityEngine.PlayerPrefs.GetInt("lifeJackets").ToString();

         
    }

    /// <summary>
    /// Points the canvas's worldCamera at whichever camera is enabled. mainMenuStats is shown only
    /// in this UI mode, and MainCameraON hides it.
    /// </summary>
    void UICameraON()
    {
        mainMenuStats.SetActive(true);
        lV_MenuCamera.GetComponent<Camera>().enabled = false;
        uICamera.GetComponent<Camera>().enabled = true;
        mainMenuCanvas.worldCamera = uICamera;
    }

    void MainCameraON()
    {
        mainMenuStats.SetActive(false);

        lV_MenuCamera.GetComponent<Camera>().enabled = true;
        uICamera.GetComponent<Camera>().enabled = false;
        mainMenuCanvas.worldCamera = lV_MenuCamera;
    }

    public void ShareOption()
    {
        sharePanel.SetActive(true);
        UICameraON();
    }

    public void LockCancel()
    {
        lockDescription.SetActive(false);
    }

    /// <summary>
    /// Hides the record model at the current characterNumber, which is the one Start activated
    /// unless the index has changed since.
    /// </summary>
    public void OffHighestScore()
    {
        maxScorePanel.SetActive(false);

        maxScoreCharacter[characterNumber].SetActive(false);
    }

    /// <summary>
    /// Reuses quitPanel with the ad dialog in place of the quit dialog, and sets moreGamesBool for
    /// QuitYes.
    /// </summary>
    public void MoreGames()
    {
        quitPanel.SetActive(true);
        quitDialouge.SetActive(false);
        adDialouge.SetActive(true);

        moreGamesBool = true;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so barking pauses while timeScale is 0. Each run starts a
    /// fresh copy of itself and then ends.
    /// </summary>
    IEnumerator Bark()
    {
        yield return new WaitForSeconds(8f);

        barkSound.Play();

        StartCoroutine(Bark());
    }

}
