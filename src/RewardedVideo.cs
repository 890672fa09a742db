/*
 * Shows a Unity Ads rewarded video and, once it finishes, grants a prize that depends on which
 * panel is active. The life-jacket panel gets a revive through uiManager.PlayerResetPos, and the
 * retry panel gets doubled match coins. The free-coins panel and the main menu get a random coin
 * amount, and the reward panel gets random shields, life jackets or coins. Totals are kept in the
 * PlayerPrefs keys totalCoins, totalShields and lifeJackets, and TurnOffPanels copies them back
 * into the counters and clears the flags. A skipped or failed ad stores retry as 1 and reloads
 * scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class RewardedVideo : MonoBehaviour {

		public GameObject doubleButtonObject;
		public GameObject freeCoinsPanel;
		public GameObject rewardPanel;
		public GameObject retryPanel;
		public GameObject winEffect_DB;
		public GameObject winEffect_DCoinsPack;
		public GameObject winEffect_FC;
		public GameObject winEffec_FreeCoinsPack;
		public GameObject winEffect_Rewd;
		public GameObject winCoinsReward;
		public GameObject winTapButton;
		public GameObject lifeJacketPanel;
		public GameObject Main_Menu;
		public GameObject threeShields;
		public GameObject twoShields;
		public GameObject threeLifeJackets;
		public GameObject twoLifeJacket;

		public Text doubleCoinText;
		public Text freeCoinsText;
		public Text rewardText;
		public Text totalCoinsText;
		public Text totalShieldsText;
		public Text totalLifeJacketsText;

		private int startIndex;
		private int gameEndCoins;

		private bool non_rewardedBool;
		private bool doubleCoinsBool;
		private bool freeCoinsBool;
		private bool rewardCoinsBool;
		private bool boxAnimBool;

		private int rewardIndex;
		public int[] randomFreeCoins;

		private GameObject rewardedObject;

		public UIManager uiManager;

	void Start () {

		string gameId = "YOUR_UNITY_ADS_GAME_ID";
		// The second argument turns on Unity Ads test mode; initialization has to come before the
		// IsReady checks below.
		Advertisement.Initialize (gameId, true);
		startIndex = 0;
		doubleCoinsBool = false;
		freeCoinsBool = false;
		rewardCoinsBool = false;
		winEffect_DCoinsPack.SetActive (false);

		// Readiness is checked only once here; nothing in this class shows the double button again
		// if a video loads later.
		if(!Advertisement.IsReady ("rewardedVideo")){
			doubleButtonObject.SetActive (false);
		}else{
			doubleButtonObject.SetActive (true);
		}
	}

	void Update () {
	
	}

	public void ShowRewardedAd (){

		// When no rewarded video is ready nothing happens, so the game is not paused and no result
		// callback arrives.
		if (Advertisement.IsReady ("rewardedVideo")) {  
			Time.timeScale = 0;
			// HandleShowResult receives the outcome of this one showing.
			var option = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", option);
		}
	}

	private void BacktoRetry(){

		non_rewardedBool = false;
		// The retry flag is written to PlayerPrefs before scene index 0 is reloaded, so it
		// outlives the scene change.
		PlayerPrefs.SetInt ("retry", 1);
		Application.LoadLevel (0);
	}

	private void HandleShowResult(ShowResult result){
		// Only the first active panel, in the order life jacket, retry, free coins, reward, main
		// menu, gets the prize, so one finished ad pays out once.
		switch (result){
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
				if(lifeJacketPanel.activeSelf){
					uiManager.PlayerResetPos ();
				}else if(retryPanel.activeSelf){
					doubleCoinText.text = string.Empty;
					winEffect_DB.SetActive (true);
					boxAnimBool = true;
					doubleButtonObject.SetActive (false);
					DoubleCoins ();
					// DoubleCoins only displays twice the match coins; the credit is this line,
					// which adds gamePlayCoins once more. With 40 match coins the text reads 80
					// Coins and totalCoins rises by 40.
					PlayerPrefs.SetInt ("totalCoins",PlayerPrefs.GetInt ("totalCoins")+PlayerPrefs.GetInt ("gamePlayCoins"));
				}else if(freeCoinsPanel.activeSelf){
					freeCoinsText.text = string.Empty;
					freeCoinsBool = true;
					boxAnimBool = true;
					FreeCoinsShow ();
					winEffect_FC.SetActive (true);
				}else if(rewardPanel.activeSelf){
					rewardText.text = string.Empty;
					boxAnimBool = true;
					winEffect_Rewd.SetActive (true);
					RewardShow ();
					Debug.Log ("reward the shit");
				}else if(Main_Menu.activeSelf){
					// The main menu grants the same random coin prize as the free-coins panel.
					freeCoinsText.text = string.Empty;
					freeCoinsBool = true;
					boxAnimBool = true;
					FreeCoinsShow ();
					winEffect_FC.SetActive (true);
				}

			break;
		// Skipped and failed ads are handled alike, by dropping back to scene 0 with the retry
		// flag set.
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
				BacktoRetry ();
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
				BacktoRetry ();
			break;
		}
	}

	private void DoubleCoins (){
		
		doubleCoinsBool = true;
		winEffect_DCoinsPack.SetActive (true);
		doubleCoinText.text = (PlayerPrefs.GetInt ("gamePlayCoins") * 2).ToString () + " Coins";
	}

	/// <summary>
	/// freeCoinsBool is tested first, so the free-coins pack effect wins if both flags are set;
	/// either way one random entry is credited. randomFreeCoins must hold at least one value, since
	/// Range(0, 0) returns 0 and the index then throws.
	/// </summary>
	private void FreeCoinsShow (){

		if(freeCoinsBool){
			winEffec_FreeCoinsPack.SetActive (true);
		}else if(rewardCoinsBool){
			winCoinsReward.SetActive (true);
			winTapButton.SetActive (true);
		}
		gameEndCoins = UnityEngine.Random.Range (0,randomFreeCoins.Length);
		// Example: with randomFreeCoins {50, 100, 200} and index 1, the text reads You got 100
		// Coins and totalCoins grows by 100. The text goes to freeCoinsText even when reached from
		// the reward panel.
		freeCoinsText.text = "You got " + randomFreeCoins[gameEndCoins].ToString() + " Coins";
		PlayerPrefs.SetInt ("totalCoins", PlayerPrefs.GetInt ("totalCoins") + randomFreeCoins [gameEndCoins]);
	}

	private  void RewardShow () {
		
		winEffect_Rewd.SetActive (true);
		Debug.Log (winEffect_Rewd.name);
		rewardCoinsBool = true;
		// The integer overload excludes its maximum, so the outcomes 0 to 4 each have a one in
		// five chance.
		rewardIndex = UnityEngine.Random.Range (0,5);
		switch (rewardIndex) {
		case 0:
			twoShields.SetActive (true);
			winTapButton.SetActive (true);
			PlayerPrefs.SetInt ("totalShields", PlayerPrefs.GetInt ("totalShields") + 2);
			rewardText.text = "you got 2 shields";
			rewardedObject = twoShields;
			break;
		case 1:
			threeShields.SetActive (true);
			winTapButton.SetActive (true);
			PlayerPrefs.SetInt ("totalShields", PlayerPrefs.GetInt ("totalShields") + 3);
			rewardText.text = "you got 3 shields";
			rewardedObject = threeShields;
			break;
		case 2:
			threeLifeJackets.SetActive (true);
			winTapButton.SetActive (true);
			PlayerPrefs.SetInt ("lifeJackets", PlayerPrefs.GetInt ("lifeJackets") + 3);
			rewardText.text = "You got 3 life Jackets";
			rewardedObject = threeLifeJackets;
			break;
		case 3:
			twoLifeJacket.SetActive (true);
			winTapButton.SetActive (true);
			PlayerPrefs.SetInt ("lifeJackets", PlayerPrefs.GetInt ("lifeJackets") + 2);
			rewardText.text = "You got 2 life Jackets";
			rewardedObject = twoLifeJacket;
			break;
		case 4:
			FreeCoinsShow ();
			// Stored so that TurnOffPanels can hide whichever prize object was shown.
			rewardedObject = winCoinsReward;
			break;
		}
	}

	/// <summary>
	/// Hides the panels and the last prize, refreshes the three counters from PlayerPrefs and
	/// clears the flags, so the next FreeCoinsShow picks its effect from fresh state.
	/// </summary>
	public void TurnOffPanels (){

		winEffec_FreeCoinsPack.SetActive (false);
		freeCoinsPanel.SetActive (false);
		rewardPanel.SetActive (false);
		if(rewardedObject != null){
			rewardedObject.SetActive (false);
		}
		totalCoinsText.text = PlayerPrefs.GetInt ("totalCoins").ToString ();
		totalLifeJacketsText.text = PlayerPrefs.GetInt ("lifeJackets").ToString ();
		totalShieldsText.text = PlayerPrefs.GetInt ("totalShields").ToString ();
		doubleCoinsBool = false;
		freeCoinsBool = false;
		rewardCoinsBool = false;

	}

	/// <summary>
	/// Only the first active panel, checked as retry, reward, free coins, is acted on; the retry
	/// case only logs.
	/// </summary>
	public void TapToContinueButton (){


		if(retryPanel.activeSelf){
			Debug.Log ("its retry");
		}else if(rewardPanel.activeSelf){
			rewardPanel.SetActive (false);
		}else if(freeCoinsPanel.activeSelf){
			winEffect_FC.SetActive (false);
		}
	}

}
