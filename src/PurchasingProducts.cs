/*
 * A coin-priced shop kept entirely in PlayerPrefs: the "totalCoins", "totalShields",
 * "lifeJackets", "magnetTime" and "doubleScoreTime" keys, plus ownership flags stored under key
 * names taken from the charPrice and boatPrice arrays. Start seeds starting balances on first run
 * and rebuilds the magnet and double-score upgrade bars from the stored times. After that, each
 * upgrade bar's fill amount is the only record of its level that ShopPurchasing reads, so Start
 * has to run before any shop button is used. Each purchase method acts on whichever panel is
 * currently active. The three Free* buttons step the welcome screen through its panels in order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PurchasingProducts : MonoBehaviour
{
    public GameObject characterPanel;
    public GameObject boatPanel;
    public GameObject magnetPanel;
    public GameObject doubleScorePanel;
    public GameObject shieldPanel;
    public GameObject lifeJacketPanel;
    public GameObject charPriceTag;
    public GameObject boatPriceTag;
    public GameObject magnet_Dscrpt;
    public GameObject doubleCoin_Dscrpt;
    public GameObject magnet_P_T;
    public GameObject doubleScore_P_T;
    public GameObject lockDescp;
    public GameObject selectedButton_Boat;
    public GameObject selectedButton_Char;
    int totalCoins;
    public int currentObjectPrice;
    public int currentObjectIndex;
    public string[] charPrice;
    public string[] boatPrice;
    public string[] magnetPrice;
    public string[] doubleScorePrice;
    public Text charPriceText;
    public Text ObjectPriceText;
    public Text currentShieldsText;
    public Text currentLifeJacketText;
    public Text currentMagnetText;
    public Text currentDoubleScoreText;
    public Text menuShieldText;
    public Image magnetPowerImage;
    public Image doubleScorePowerImage;
    public int l_J_Price;
    public int s_Price;
    public int[] magnetPowerPrices;
    public int[] doubleScorePowerPrices;
    float currentMagnetTime;
    float currentDoubleScoreTime;
    int magnetTime_Int;
    int doubleScore_Int;
    public GameObject welcomPanel;
    public GameObject freeShieldsPanel;
    public GameObject freeLifeJacketPanel;
    public GameObject freeCoinsPanel;
    bool sld_wlcmBool = false;
    bool lJ_wlcmBool = false;
    bool coins_WlcmBool = false;






    // Use this for initialization
    void Start()
    {
        // First-run seeding happens whenever "BV" reads 0, which includes a key that was never
        // stored, because GetInt returns 0 by default.
        if (PlayerPrefs.GetInt("BV") == 0)
        {
            PlayerPrefs.SetInt("totalCoins", 1000);
            PlayerPrefs.SetInt("totalShields", 10);
            PlayerPrefs.SetInt("lifeJackets", 5);
            // The entries of charPrice and boatPrice serve as PlayerPrefs key names, not numeric
            // prices. Storing 1 marks item 0 as owned, so both arrays need at least one entry.
            PlayerPrefs.SetInt(charPrice[0], 1);
            PlayerPrefs.SetInt(boatPrice[0], 1);
            PlayerPrefs.SetFloat("magnetTime", 6f);
            PlayerPrefs.SetFloat("doubleScoreTime", 6f);
            welcomPanel.SetActive(true);
            freeShieldsPanel.SetActive(true);
            sld_wlcmBool = true;
            menuShieldText.text = PlayerPrefs.GetInt("totalShields").ToString(); 
        }

        // The stored times are truncated to ints and matched against the four levels 6, 12, 18 and
        // 24. Any other value, for example 9, falls to default and leaves the image and label as
        // the scene set them.
        currentMagnetTime = PlayerPrefs.GetFloat("magnetTime");
        magnetTime_Int = (int)currentMagnetTime;
        currentDoubleScoreTime = PlayerPrefs.GetFloat("doubleScoreTime");
        doubleScore_Int = (int)currentDoubleScoreTime;
        // Each level shows the price of the next step, so a 6-second magnet fills a quarter of the
        // bar and labels magnetPowerPrices[1]. The price arrays are read at indexes 1 to 3, so
        // they need at least four entries.
        switch (magnetTime_Int)
        {
            case 6:
                magnetPowerImage.fillAmount = .25f;
                currentMagnetText.text = magnetPowerPrices[1].ToString();
                break;
            case 12:
                magnetPowerImage.fillAmount = .5f;
                currentMagnetText.text = magnetPowerPrices[2].ToString();
                break;
            case 18:
                magnetPowerImage.fillAmount = .75f;
                currentMagnetText.text = magnetPowerPrices[3].ToString();
                break;
            // At 24 the power-up is maxed out: there is no next price, so the price tag is hidden
            // and the description is shown instead.
            case 24:
                magnetPowerImage.fillAmount = 1;
                magnet_Dscrpt.SetActive(true);
                magnet_P_T.SetActive(false);
                break;
            default: break;
        }
        switch (doubleScore_Int)
        {
            case 6:
                doubleScorePowerImage.fillAmount = .25f;
                currentDoubleScoreText.text = doubleScorePowerPrices[1].ToString();
                break;
            case 12:
                doubleScorePowerImage.fillAmount = .5f;
                currentDoubleScoreText.text = doubleScorePowerPrices[2].ToString();
                break;
            case 18:
                doubleScorePowerImage.fillAmount = .75f;
                currentDoubleScoreText.text = doubleScorePowerPrices[3].ToString();
                break;
            case 24:
                doubleScorePowerImage.fillAmount = 1;
                doubleCoin_Dscrpt.SetActive(true);
                doubleScore_P_T.SetActive(false);
                break;
            default: break;
        }



    }

    // Update is called once per frame
    void Update()
    {
    }



    /// <summary>
    /// This method depends on currentObjectPrice and currentObjectIndex already being set for the
    /// item on display. An equal balance is enough, so 800 coins buys an 800-coin item and leaves
    /// 0.
    /// </summary>
    public void Char_n_Boat_Purchase()
    {
        totalCoins = PlayerPrefs.GetInt("totalCoins");
        if (totalCoins >= currentObjectPrice)
        {

            // The coins are deducted here, before the code checks which panel is active.
            PlayerPrefs.SetInt("totalCoins", totalCoins - currentObjectPrice);
            // The character panel is tested first, so if both panels are active only the character
            // branch runs.
            if (characterPanel.activeSelf)
            {
                charPriceTag.SetActive(false);
                // Marks the character at this index as owned and makes it the selected character
                // in one step. The index must fall within charPrice.
                PlayerPrefs.SetInt(charPrice[currentObjectIndex], 1);
                PlayerPrefs.SetInt("characterNumber", currentObjectIndex);
                charPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
                selectedButton_Char.SetActive(true);
                Debug.Log("its player purchasing section");
            }
            else if (boatPanel.activeSelf)
            {
                boatPriceTag.SetActive(false);
                // This is the boat counterpart of the character branch: it records ownership under
                // the boatPrice key and stores the selection in "boatNumber".
                PlayerPrefs.SetInt(boatPrice[currentObjectIndex], 1);
                PlayerPrefs.SetInt("boatNumber", currentObjectIndex);
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
                selectedButton_Boat.SetActive(true);
                Debug.Log("its boat purchasing section");
            }


        }
        else
        {
            lockDescp.SetActive(true);
            Debug.Log("not enough coins");
        }
    }
    /// <summary>
    /// Only the first active panel is handled, checked in this order: life jacket, shield, magnet,
    /// double score. Each failed check shows lockDescp and changes nothing.
    /// </summary>
    public void ShopPurchasing()
    {

        if (lifeJacketPanel.activeSelf)
        {
            if (PlayerPrefs.GetInt("totalCoins") >= l_J_Price)
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins")- l_J_Price);
                // A life-jacket purchase always adds a fixed bundle of 6, whatever l_J_Price is
                // set to.
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 6);
                currentLifeJacketText.text = PlayerPrefs.GetInt("lifeJackets").ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();

            }
            else
            {
                lockDescp.SetActive(true);
            }

        }
        else if (shieldPanel.activeSelf)
        {
            if (PlayerPrefs.GetInt("totalCoins") >= s_Price)
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - s_Price);
                PlayerPrefs.SetInt("totalShields", PlayerPrefs.GetInt("totalShields") + 6);
                currentShieldsText.text = PlayerPrefs.GetInt("totalShields").ToString();
                // The shield count is written to two labels, the shop one and the menu one, so
                // both stay in sync after a purchase.
                menuShieldText.text = PlayerPrefs.GetInt("totalShields").ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();

            }
            else
            {
                lockDescp.SetActive(true);
            }
        }

        else if (magnetPanel.activeSelf)
        {
            // The bar's fill amount stands for the current level. The exact float comparisons only
            // match because the code assigns nothing but these literal values. Example: fill .5,
            // 300 coins and magnetPowerPrices[2] = 250 leave 50 coins, raise magnetTime from 12 to
            // 18, set the fill to .75 and show magnetPowerPrices[3].
            if (magnetPowerImage.fillAmount == .25f && PlayerPrefs.GetInt("totalCoins") >= magnetPowerPrices[1])
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - magnetPowerPrices[1]);
                // Adding 6 seconds per step keeps the stored time on the 6/12/18/24 ladder that
                // Start switches on.
                PlayerPrefs.SetFloat("magnetTime", PlayerPrefs.GetFloat("magnetTime") + 6);
                magnetPowerImage.fillAmount = .5f;
                currentMagnetText.text = magnetPowerPrices[2].ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
            }
            else if (magnetPowerImage.fillAmount == .5f && PlayerPrefs.GetInt("totalCoins") >= magnetPowerPrices[2])
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - magnetPowerPrices[2]);
                PlayerPrefs.SetFloat("magnetTime", PlayerPrefs.GetFloat("magnetTime") + 6);
                magnetPowerImage.fillAmount = .75f;
                currentMagnetText.text = magnetPowerPrices[3].ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
            }
            else if (magnetPowerImage.fillAmount == .75f && PlayerPrefs.GetInt("totalCoins") >= magnetPowerPrices[3])
            {
                // The last step takes the bar to full and replaces the price tag with the
                // description, matching Start's case 24.
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - magnetPowerPrices[3]);
                PlayerPrefs.SetFloat("magnetTime", PlayerPrefs.GetFloat("magnetTime") + 6);
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
                magnetPowerImage.fillAmount = 1;
                magnet_Dscrpt.SetActive(true);
                magnet_P_T.SetActive(false);
            }
            else
            {
                lockDescp.SetActive(true);
            }
        }

        else if (doubleScorePanel.activeSelf)
        {
            // The same four-level ladder as the magnet, driven by doubleScorePowerPrices and the
            // "doubleScoreTime" key.
            if (doubleScorePowerImage.fillAmount == .25f && PlayerPrefs.GetInt("totalCoins") >= doubleScorePowerPrices[1])
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - doubleScorePowerPrices[1]);
                PlayerPrefs.SetFloat("doubleScoreTime", PlayerPrefs.GetFloat("doubleScoreTime") + 6);
                doubleScorePowerImage.fillAmount = .5f;
                currentDoubleScoreText.text = doubleScorePowerPrices[2].ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
            }
            else if (doubleScorePowerImage.fillAmount == .5f && PlayerPrefs.GetInt("totalCoins") >= doubleScorePowerPrices[2])
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - doubleScorePowerPrices[2]);
                PlayerPrefs.SetFloat("doubleScoreTime", PlayerPrefs.GetFloat("doubleScoreTime") + 6);
                doubleScorePowerImage.fillAmount = .75f;
                currentDoubleScoreText.text = doubleScorePowerPrices[3].ToString();
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
            }
            else if (doubleScorePowerImage.fillAmount == .75f && PlayerPrefs.GetInt("totalCoins") >= doubleScorePowerPrices[3])
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - doubleScorePowerPrices[3]);
                PlayerPrefs.SetFloat("doubleScoreTime", PlayerPrefs.GetFloat("doubleScoreTime") + 6);
                ObjectPriceText.text = PlayerPrefs.GetInt("totalCoins").ToString();
                doubleScorePowerImage.fillAmount = 1;
                doubleCoin_Dscrpt.SetActive(true);
                doubleScore_P_T.SetActive(false);
            }
            else
            {
                lockDescp.SetActive(true);
            }
        }

    }

    /// <summary>
    /// The welcome sequence moves shields, then life jackets, then coins. Each button hides its own
    /// panel and shows the next one.
    /// </summary>
    public void FreeShieldsButton()
    {
        freeLifeJacketPanel.SetActive(true);
        freeShieldsPanel.SetActive(false);

    }
    public void FreeLifeJacketsButton()
    {
        freeLifeJacketPanel.SetActive(false);
        freeCoinsPanel.SetActive(true);

    }
    /// <summary>
    /// The last step closes both the coins panel and the welcome panel that contains the sequence.
    /// </summary>
    public void FreeCoinsButton()
    {
        freeCoinsPanel.SetActive(false);
        welcomPanel.SetActive(false);
    }

    /// <summary>
    /// This deducts a fixed 150 coins when the balance allows it, and otherwise shows lockDescp.
    /// The only change it makes is to "totalCoins", and it refreshes no label.
    /// </summary>
    public void ShieldOneShot()
    {
        if (PlayerPrefs.GetInt("totalCoins") >= 150)
        {
            PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - 150);
        }
        else
        {
            lockDescp.SetActive(true);
        }
    }
    public void LifeJacketOneShot()
    {
        // This follows the same pattern as ShieldOneShot, with a fixed cost of 1100 coins.
        if (PlayerPrefs.GetInt("totalCoins") >= 1100)
        {
            PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") - 1100);
        }
        else
        {
            lockDescp.SetActive(true);
        }
    }






}
