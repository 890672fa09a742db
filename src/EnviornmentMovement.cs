/*
 * Runs an endless-runner level by moving the environment root along negative z each frame while
 * the scene's actor stays in place. OnEnable loads saved counters and power-up durations from
 * PlayerPrefs, activates the chosen character and boat, and starts a self-rescheduling score
 * coroutine. Update moves the world and ticks whichever power-up timers are active. Trigger
 * contacts are handled by tag: coins, hazards, pickups and speed steps on enter, and segment
 * recycling on exit. The static speed, currentEnvNum and magnetBool are reset here on every
 * enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnviornmentMovement : MonoBehaviour
{
    /// <summary>
    /// Overwritten in OnEnable with the last index of enviornments, so the inspector value does not
    /// survive enabling.
    /// </summary>
    public int totalEnvNum = 4;
    /// <summary>
    /// Index of the segment whose exit trigger was passed most recently; only TriggerReActivate
    /// advances it, one second after the exit.
    /// </summary>
    public static int currentEnvNum;
    public Transform enviornment;
    public GameObject[] enviornments;
    public GameObject[] fixedCoins;
    public GameObject[] triggers;
    public GameObject[] character;
    public GameObject[] boat;




    public GameObject re_tryPanel;
    public GameObject mainMenu;
    public GameObject gamePlay;
    public GameObject env_1A;
    public GameObject shield;
    public GameObject shield_UI;
    public GameObject colliders;
    public GameObject lifeJacketPanel;
    public GameObject retryPanel;
    public GameObject powerUps;
    public GameObject coinGainEffect;
    public GameObject magicEffect;
    public GameObject magnetCollection;
    public GameObject doubleScoreCollection;
    public GameObject scoreMultiplier;

    public GameObject ist_powerUpPos;
    public GameObject sec_powerUpPos;
    public Text coinsText;
    public Text scoreText;
    public Text currentCoinsText;
    public Text totalCoinsText;
    public Text ScoreTextPanel;
    public Text maxScoreTextPanel;
    public Text fpsCounter;
    public Text lifeJacketText;
    public Text requiredLifeJacketsText;
    public int maxScore;
    public static bool magnetBool;
    public bool run;
    public bool shieldBool;

    /// <summary>
    /// Offset added to a trigger's position to place the next segment just beyond it.
    /// </summary>
    public Vector3 nextEnvValue;
    public AudioSource coinsSound, magicSound;
    private bool nextLevelTrigger;
    private bool doubleScoreBool;
    public Vector3 moveDirection;
    private float score_float;
    private float nextTriggerTimer;
    private float savedMagnetTime, currentMagnetTime;
    private float m_Fill_Ratio;
    private float savedScoreTimer, currentScoreTimer;
    private float score_Fill_Ratio;
    private float currentShieldTimer;


    /// <summary>
    /// Starts at 160 units per second and is raised in steps of 5 by "ST" contacts; the check is
    /// made before adding, so the highest value reached is 305.
    /// </summary>
    public static float speed = 160f;
    public Image magnetFill, db_ScoreFill, shieldFill;

    public float magnetTime;
    public float doubleScoreTime;
    public float shieldTimer;
    public float lastViewTimer;
    public float sandTimer;
    public float currentSpeed;

    public int coinsNum;
    public int score;
    public int lifeJackets;
    public bool lastAnim;
    public bool dCoinBool;

    GameObject currentTrigger;
    public SwipeDetector swipeDetector;
    public UIManager uiManager;
    private int powerUpStartScore, powerUpEndScore;
    private int doubleScore, powerUpSelection;
    private int totalShields;
    string scoreString;
    public Rigidbody playerRigidBody;
    public Vector3 playerVelocity;
    private float runTimer;
    public Text testText1, testText2;
    /// <summary>
    /// The colliders object sits at the origin while playing and is lifted to y 200 when a hazard
    /// ends the run.
    /// </summary>
    private Vector3 zeroPos = new Vector3(0, 0, 0);
    private Vector3 upColliderPos = new Vector3(0, 200, 0);

    private void OnEnable()
    {
        swipeDetector.enabled = true;
        colliders.transform.position = zeroPos;
        lifeJackets = PlayerPrefs.GetInt("lifeJackets");
        totalShields = PlayerPrefs.GetInt("totalShields");
        savedMagnetTime = PlayerPrefs.GetFloat("magnetTime");
        magnetTime = savedMagnetTime;
        currentMagnetTime = savedMagnetTime;
        // The bar drops 0.066 (about one fifteenth) per step, and a step is taken each time
        // m_Fill_Ratio seconds pass. With a saved time of 30 s, a step comes every 2 s, and 15
        // steps empty the bar (0.99).
        m_Fill_Ratio = magnetTime / 15;
        savedScoreTimer = PlayerPrefs.GetFloat("doubleScoreTime");
        doubleScoreTime = savedScoreTimer;
        currentScoreTimer = savedScoreTimer;
        score_Fill_Ratio = doubleScoreTime / 15;
        // The shield has a fixed 30 s, matching the 2 s step in Shield_PU: 15 steps of 0.066.
        shieldTimer = 30f;
        currentShieldTimer = 30f;
        // For example, five segments give totalEnvNum 4, the index used for wrapping in
        // OnTriggerExit.
        totalEnvNum = (enviornments.Length) - 1;
        currentEnvNum = 0;
        nextTriggerTimer = 0;

        nextLevelTrigger = true;
        magnetBool = false;
        shieldBool = false;
        // The world only starts moving here when the first-time swipe component is disabled;
        // otherwise run keeps its current value.
        if (!GetComponent<FirstTimeSwipeDetector>().enabled)
        {
            run = true;
        }

        // Only indices 0 to 2 select a model; any other value activates none.
        switch (MainMenu.characterNumber)
        {
            case 0:
                character[0].SetActive(true);
                break;
            case 1:
                character[1].SetActive(true);
                break;
            case 2:
                character[2].SetActive(true);
                break;
        }
        switch (MainMenu.boatNumber)
        {
            case 0:
                boat[0].SetActive(true);
                break;
            case 1:
                boat[1].SetActive(true);
                break;
            case 2:
                boat[2].SetActive(true);
                break;
        }

        maxScore = PlayerPrefs.GetInt("maxScore");
        env_1A.SetActive(true);
        // A stored value of 1 makes every coin count as two.
        if (PlayerPrefs.GetInt("DCIAP") == 1)
        {
            dCoinBool = true;
        }
        else
        {
            dCoinBool = false;
        }

        speed = 160;
        moveDirection = new Vector3(0, 0, -speed);

        // The score chain starts whether or not run is true, so it adds 5 at least once.
        StartCoroutine(ScoreDelay());
    }

    /// <summary>
    /// Adds 5 every 0.2 s, about 25 points per second. It reschedules itself only while run is
    /// true, so once run is cleared, the chain stops after its pending tick.
    /// </summary>
    public IEnumerator ScoreDelay()
    {
        yield return new WaitForSeconds(0.2f);
        score = score + 5;
        scoreText.text = score.ToString();
        if (run)
        {
            StartCoroutine(ScoreDelay());
        }
    }
    void FixedUpdate()
    {
    }

    void Update()
    {
        if (run)
        {

            // Scaling by Time.deltaTime keeps the motion at speed units per second whatever the
            // frame rate.
            enviornment.position += moveDirection * Time.deltaTime;
        }
        if (magnetBool)
        {
            Magnet_PU();
        }
        if (doubleScoreBool)
        {
            DoubleScore_PU();
        }
        if (shieldBool)
        {
            Shield_PU();
        }
    }


    /// <summary>
    /// The timer counts down every frame, but the bar and the expiry check change only when a step
    /// is due. The magnet therefore ends at the first step after the time drops below zero, and the
    /// timers are then restored to the saved duration.
    /// </summary>
    public void Magnet_PU()
    {
        magnetTime -= Time.deltaTime;
        if ((currentMagnetTime - magnetTime) >= m_Fill_Ratio)
        {
            magnetFill.fillAmount -= 0.066f;
            currentMagnetTime = magnetTime;

            if (magnetTime < 0)
            {
                magnetBool = false;
                currentMagnetTime = savedMagnetTime;
                magnetTime = savedMagnetTime;
                magnetFill.fillAmount = 0;
                magnetCollection.SetActive(false);
            }
        }
    }

    /// <summary>
    /// On expiry, the points gained since the pickup are added once more, which doubles them. For
    /// example, a start of 1000 and an end of 1600 adds 600, giving 2200. scoreText shows the new
    /// value at the next ScoreDelay tick.
    /// </summary>
    public void DoubleScore_PU()
    {
        doubleScoreTime -= Time.deltaTime;
        if ((currentScoreTimer - doubleScoreTime) >= score_Fill_Ratio)
        {
            db_ScoreFill.fillAmount -= 0.066f;
            currentScoreTimer = doubleScoreTime;
            if (doubleScoreTime < 0)
            {
                currentScoreTimer = savedScoreTimer;
                doubleScoreTime = savedScoreTimer;
                db_ScoreFill.fillAmount = 0;
                doubleScoreCollection.SetActive(false);
                scoreMultiplier.SetActive(false);
                powerUpEndScore = score;
                doubleScore = powerUpEndScore - powerUpStartScore;
                score = score + doubleScore;
                doubleScoreBool = false;
            }
        }
    }

    /// <summary>
    /// Same stepped countdown as the magnet, but with a fixed 2 s step and a 30 s reset. RSSE runs
    /// one second later and clears the remaining shield state.
    /// </summary>
    public void Shield_PU()
    {
        shieldTimer -= Time.deltaTime;
        if ((currentShieldTimer - shieldTimer) >= 2)
        {
            shieldFill.fillAmount -= 0.066f;
            currentShieldTimer = shieldTimer;
            if (shieldTimer < 0)
            {
                Invoke("RSSE", 1);
                swipeDetector.pAnimator.SetBool("sb", false);

                shieldBool = false;
                swipeDetector.editorShieldBool = false;
                currentShieldTimer = 30;
                shieldTimer = 30;
                shieldFill.fillAmount = 1;
                shield.SetActive(false);
                shield_UI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each tag is tested in its own block, so a collider is handled only by the block matching its
    /// tag.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        //---------------Collecting coins--------
        if (col.gameObject.tag == "C")
        {
            col.gameObject.SetActive(false);
            if (!dCoinBool)
            {
                coinsNum += 1;
            }
            else if (dCoinBool)
            {
                coinsNum += 2;
            }

            coinsText.text = coinsNum.ToString();
            coinsSound.Play();
            coinGainEffect.SetActive(true);
            // O hides the coin effect again after 0.1 s.
            Invoke("O", 0.1f);
        }

        /*touching hazard*/
        if (col.gameObject.tag == "H")
        {
            if (!shieldBool)
            {
                // Without a shield, a hazard ends the run: input is stopped, the world halts, the
                // colliders are lifted away and the score board is filled.
                swipeDetector.gameOver = true;
                colliders.transform.position = upColliderPos;
                swipeDetector.FallAnimPlay();
                swipeDetector.enabled = false;
                run = false;
                swipeDetector.positionIndex = 0;
                ScoreBoard(currentCoinsText, totalCoinsText, ScoreTextPanel, maxScoreTextPanel, lifeJacketText);
                requiredLifeJacketsText.text = uiManager.requiredLifeJackets.ToString();
                powerUps.SetActive(false);
                // Setting shieldBool after death sends any further "H" contacts to the shielded
                // branch instead of repeating this sequence. It also makes Update tick Shield_PU.
                shieldBool = true;
                lastViewTimer = 0;
                sandTimer = 0;
                // Stores the run's coins and score for later reading under these keys.
                PlayerPrefs.SetInt("gamePlayCoins", coinsNum);
                PlayerPrefs.SetInt("currentScore", score);
                runTimer = 0;
                // ES opens the life-jacket panel two seconds after the fall.
                Invoke("ES", 2);
                run = false;
            }
            else
            {
                // A shield absorbs one hazard and is used up. The hazard object is hidden and the
                // shield timers are reset. shieldBool stays true until RSSE runs a second later,
                // so hazards in that second are also absorbed.
                magicEffect.SetActive(true);
                col.gameObject.SetActive(false);
                Invoke("RSSE", 1);
                swipeDetector.pAnimator.SetBool("sb", false);

                shield.SetActive(false);
                shield_UI.SetActive(false);
                swipeDetector.editorShieldBool = false;

                currentShieldTimer = 30;
                shieldTimer = 30;
                shieldFill.fillAmount = 1;

            }
        }



        //---------MAGNET COLLECTION

        if (col.gameObject.tag == "M")
        {
            magnetBool = true;
            magicSound.Play();
            // The magnet icon takes the second slot only when double score is active and its icon
            // is not already there; otherwise it takes the first slot.
            if (doubleScoreBool && (doubleScoreCollection.transform.position != sec_powerUpPos.transform.position))
            {
                magnetCollection.transform.position = sec_powerUpPos.transform.position;
            }
            else
            {
                magnetCollection.transform.position = ist_powerUpPos.transform.position;
            }

            magnetCollection.SetActive(true);
            magnetFill.fillAmount = 1;
            // Picking up another magnet while one is active restarts it at the full saved time.
            magnetTime = savedMagnetTime;
            currentMagnetTime = savedMagnetTime;
            col.gameObject.SetActive(false);
            Debug.Log("its magnet bar UI");
        }



        //- -------DOUBLE SCORE COLLECTION------ -- -
        if (col.gameObject.tag == "DC")
        {
            col.gameObject.SetActive(false);
            magicSound.Play();
            doubleScoreBool = true;
            doubleScoreCollection.SetActive(true);
            scoreMultiplier.SetActive(true);
            if (magnetBool && (magnetCollection.transform.position != sec_powerUpPos.transform.position))
            {
                doubleScoreCollection.transform.position = sec_powerUpPos.transform.position;
            }
            else
            {
                doubleScoreCollection.transform.position = ist_powerUpPos.transform.position;
            }
            magicSound.Play();
            // This snapshot is the baseline that DoubleScore_PU uses to compute the bonus.
            powerUpStartScore = score;
            db_ScoreFill.fillAmount = 1;
            doubleScoreTime = savedScoreTimer;
            currentScoreTimer = savedScoreTimer;
        }



        //- ------------LIFE JACKET COLLECTION-------
        if (col.gameObject.tag == "K")
        {
            col.gameObject.SetActive(false);
            magicSound.Play();

            // The new count is saved at once and shared with uiManager.
            lifeJackets++;
            uiManager.lifeJacketIndex = lifeJackets;
            PlayerPrefs.SetInt("lifeJackets", lifeJackets);
        }


        //-----------SHIELD POWER - UP

        if (col.gameObject.tag == "S")
        {
            col.gameObject.SetActive(false);
            magicSound.Play();
            // The shield pickup only adds to the stored shield count kept on swipeDetector; it
            // does not raise the shield here.
            swipeDetector.shieldIndex++;
            totalShields = swipeDetector.shieldIndex;
            PlayerPrefs.SetInt("totalShields", totalShields);

        }
        if (col.gameObject.tag == "ST")
        {
            if (speed <= 300)
            {
                speed += 5;
                moveDirection = new Vector3(0, 0, -speed);
            }
        }

    }

    void OnTriggerExit(Collider col)
    {
        // nextLevelTrigger keeps any further "T" exit from acting until TriggerReActivate reopens
        // the gate one second later.
        if (col.gameObject.tag == "T" && nextLevelTrigger)
        {
            currentTrigger = col.gameObject;
            currentTrigger.SetActive(false);
            nextLevelTrigger = false;
            // Wrap case: with totalEnvNum 4 and currentEnvNum 4, the index becomes -1 and segment
            // 3 is hidden. Segment 0 is moved to z = triggers[4].z + nextEnvValue.z, with x and y
            // at zero, and shown. TriggerReActivate then advances the index to 0.
            if (currentEnvNum == totalEnvNum)
            {
                currentEnvNum = -1;
                enviornments[totalEnvNum - 1].SetActive(false);
                fixedCoins[totalEnvNum - 1].SetActive(false);
                enviornments[0].transform.position = new Vector3(0, 0, triggers[totalEnvNum].transform.position.z + nextEnvValue.z);
                enviornments[currentEnvNum + 1].SetActive(true);
                fixedCoins[currentEnvNum + 1].SetActive(true);
            }

            else
            {
                // Normal case: the next segment is placed after the current trigger and shown, and
                // the one before the current segment is hidden. For example, with currentEnvNum 2,
                // segment 3 appears and segment 1 is hidden. At 0, the segment hidden is the last
                // one, which the wrap case left visible.
                enviornments[currentEnvNum + 1].transform.position = triggers[currentEnvNum].transform.position + nextEnvValue;
                enviornments[currentEnvNum + 1].SetActive(true);
                fixedCoins[currentEnvNum + 1].SetActive(true);

                if (currentEnvNum != 0)
                {

                    enviornments[currentEnvNum - 1].SetActive(false);
                    fixedCoins[currentEnvNum - 1].SetActive(false);
                }
                else if (currentEnvNum == 0)
                {
                    enviornments[totalEnvNum].SetActive(false);
                    fixedCoins[totalEnvNum].SetActive(false);
                }
            }
            StartCoroutine(TriggerReActivate());
            nextTriggerTimer = 0;
        }
    }

    /// <summary>
    /// The index change is deferred by the same second as the gate, so code running during that
    /// second still sees the old index.
    /// </summary>
    private IEnumerator TriggerReActivate()
    {
        yield return new WaitForSeconds(1f);
        currentTrigger.SetActive(true);
        currentEnvNum++;
        nextLevelTrigger = true;
    }

    private void O()
    {
        coinGainEffect.SetActive(false);
    }

    /// <summary>
    /// Finishes removing a shield, whether it was used up on a hazard or timed out, and sets
    /// doubleTapBool on swipeDetector.
    /// </summary>
    private void RSSE()
    {
        shieldBool = false;
        magicEffect.SetActive(false);
        shield.SetActive(false);
        shield_UI.SetActive(false);
        swipeDetector.doubleTapBool = true;
    }

    /// <summary>
    /// Each call adds coinsNum to the saved "totalCoins" again before showing it. The best score is
    /// read from PlayerPrefs as stored, and this method does not update it.
    /// </summary>
    public void ScoreBoard(Text currentcoins, Text totalCoins, Text currentScore, Text totalscore, Text lifeJackets)
    {
        PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + coinsNum);
        currentcoins.text = coinsNum.ToString();
        totalCoins.text = PlayerPrefs.GetInt("totalCoins").ToString();
        currentScore.text = score.ToString();
        totalscore.text = PlayerPrefs.GetInt("maxScore").ToString();
        lifeJackets.text = PlayerPrefs.GetInt("lifeJackets").ToString();
    }

    /// <summary>
    /// Called through Invoke two seconds after a fatal hazard.
    /// </summary>
    private void ES()
    {
        lifeJacketPanel.SetActive(true);
    }
}
