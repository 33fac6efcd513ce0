/*
 * Fills achievement panels from SOAchievement assets and switches off part of each panel once its
 * tier is unlocked. Awake copies each tier's title, description and image from the asset's arrays
 * into the matching panel's children, one group at a time. Every frame, Update reads the static
 * unlock flags and deactivates child 3 of each panel whose flag is true. AchievementManager sets
 * those flags from its counters. This component only reads them and never writes them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    /// <summary>
    /// Each group pairs one SOAchievement asset with its panels: panel n shows entry n-1 of the
    /// asset's title, description and image arrays. A three-panel group therefore needs at least
    /// three entries in each of those arrays.
    /// </summary>
    [Header("Touchs")]

    public SOAchievement achiTouch;
    /// <summary>
    /// Every panel needs at least four children: child 0 with a RawImage, children 1 and 2 with
    /// TextMeshProUGUI, and child 3, which Update switches off once the tier unlocks.
    /// </summary>
    [SerializeField] GameObject panel;
    [SerializeField] GameObject panel2;
    [SerializeField] GameObject panel3;

    [Header("Swipe")]
    public SOAchievement AchiSwipe;
    [SerializeField] GameObject panelSwipe1;
    [SerializeField] GameObject panelSwipe2;
    [SerializeField] GameObject panelSwipe3;

    [Header("Boss 1")]
    public SOAchievement AchiBoss1;
    [SerializeField] GameObject panelBoss1Ach1;
    [SerializeField] GameObject panelBoss1Ach2;
    [SerializeField] GameObject panelBoss1Ach3;

    [Header("Boss 2")]
    public SOAchievement AchiBoss2;
    [SerializeField] GameObject panelBoss2Ach1;
    [SerializeField] GameObject panelBoss2Ach2;
    [SerializeField] GameObject panelBoss2Ach3;

    [Header("Coin")]
    public SOAchievement AchiCoin;
    [SerializeField] GameObject panelCoin1;
    [SerializeField] GameObject panelCoin2;
    [SerializeField] GameObject panelCoin3;

    [Header("Coin Total")]
    public SOAchievement AchiCoinTotal;
    [SerializeField] GameObject panelCoinTotal1;
    [SerializeField] GameObject panelCoinTotal2;
    [SerializeField] GameObject panelCoinTotal3;

    /// <summary>
    /// This group has a single panel, filled from index 0 only, so its arrays need just one entry.
    /// </summary>
    [Header("MonnFish")]
    public SOAchievement AchiMoonFish;
    [SerializeField] GameObject panelMoonFish;

    /// <summary>
    /// Filled by FishBonus() in Awake; its flags are checked inline in Update rather than through a
    /// helper method.
    /// </summary>
    [Header("FishBonus")]
    public SOAchievement AchiFishBonus;
    [SerializeField] GameObject panelFishBonus1;
    [SerializeField] GameObject panelFishBonus2;
    [SerializeField] GameObject panelFishBonus3;

    [Header("PowerUp")]
    public SOAchievement AchiPowerUp;
    [SerializeField] GameObject panelPowerUp1;
    [SerializeField] GameObject panelPowerUp2;
    [SerializeField] GameObject panelPowerUp3;

    //touchs
    public static bool touch1;
    /// <summary>
    /// All unlock flags are static, so every Achievement instance reads the same values and they
    /// outlive scene loads. Reopening this screen reapplies earlier unlocks. Suffix 1/2/3 or A/B/C
    /// matches the group's first, second and third panel.
    /// </summary>
    public static bool touch2;
    public static bool touch3;

    //swipes
    public static bool swipe1;
    public static bool swipe2;
    public static bool swipe3;

    //boss 1
    public static bool boss1A;
    public static bool boss1B;
    public static bool boss1C;

    // boss 2
    public static bool boos2A;
    public static bool boos2B;
    public static bool boos2C;

    //coin
    public static bool coin1;
    public static bool coin2;
    public static bool coin3;

    // Coin total
    public static bool coinTotal1;
    public static bool coinTotal2;
    public static bool coinTotal3;

    // MoonFish
    public static bool moonFish;

    // FishBonus
    public static bool FishBonus1;
    public static bool FishBonus2;
    public static bool FishBonus3;
   
    // PowerUp
    public static bool powerUp1;
    public static bool powerUp2;
    public static bool powerUp3;

    /// <summary>
    /// Runs once before the first Update, so panels have their text and images before any child 3
    /// is switched off. Each fill method indexes assets and children directly. An unassigned panel
    /// or asset therefore throws and stops Awake at that call, leaving every later group unfilled.
    /// </summary>
    private void Awake()
    {
        // This check only logs; Awake goes on, and Touchs still reads panel.
        if (!panel)
        {
            Debug.Log("falta el panel");
        }

        // The groups share no data, so their order matters only for which groups are already
        // filled if one call throws. Touchs runs first, so a missing touch reference blocks all
        // the rest.
        Touchs();
        Swipes();
        Boss_1();
        Boss_2();
        CoinInGame();
        Coin_Total();
        MoonFish();
        FishBonus();
        PowerUp();

    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame and reapplies every unlocked flag; switching off an already inactive
        // child changes nothing, so the repeats are harmless. AchievementManager sets flags in its
        // own Update, and with no set order between the two scripts a new unlock can appear one
        // frame later.
        TouchsBool();
        SwipeBool();
        Boos1_Bool();
        Boss2_Bool();
        CoinBool();
        CoinTotalBool();
        PowerUpBool();
        // The FishBonus and moonFish flags are checked inline here and follow the same child 3
        // rule as the helper methods.
        if (FishBonus1)
        {
            panelFishBonus1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (FishBonus2)
        {
            panelFishBonus2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (FishBonus3)
        {
            panelFishBonus3.transform.GetChild(3).gameObject.SetActive(false);
        }
        // The moon fish group has one panel, so a single flag controls it.
        if (moonFish)
        {
            panelMoonFish.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Maps touch1, touch2 and touch3 to panel, panel2 and panel3. The checks are independent, so a
    /// higher tier can show unlocked while a lower one does not. Nothing here turns child 3 back
    /// on, so it stays off for the panel's lifetime.
    /// </summary>
    private void TouchsBool()
    {
        if (touch1)
        {
          panel.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (touch2)
        {
          panel2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (touch3)
        {
          panel3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    private void SwipeBool()
    {
        if (swipe1)
        {
            panelSwipe1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (swipe2)
        {
            panelSwipe2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (swipe3)
        {
            panelSwipe3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Flags boss1A, boss1B and boss1C map to panelBoss1Ach1, Ach2 and Ach3, in that order.
    /// </summary>
    private void Boos1_Bool()
    {
        if (boss1A)
        {
            panelBoss1Ach1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (boss1B)
        {

            panelBoss1Ach2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (boss1C)
        {
        
            panelBoss1Ach3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flags boos2A, boos2B and boos2C map to panelBoss2Ach1, Ach2 and Ach3, in that order.
    /// </summary>
    private void Boss2_Bool()
    {
        if (boos2A)
        {
            panelBoss2Ach1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (boos2B)
        {

            panelBoss2Ach2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (boos2C)
        {

            panelBoss2Ach3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// coin1 to coin3 come from the in-run coin count compared with the Coin asset's thresholds.
    /// </summary>
    private void CoinBool()
    {
        if (coin1)
        {

            panelCoin1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (coin2)
        {

            panelCoin2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (coin3)
        {

            panelCoin3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// These flags are set only when the coin count beats the total saved in PlayerPrefs and also
    /// reaches a CoinTotal threshold. Unlike the other groups, they therefore depend on saved data.
    /// </summary>
    private void CoinTotalBool()
    {
        if (coinTotal1)
        {

             panelCoinTotal1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (coinTotal2)
        {

             panelCoinTotal2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (coinTotal3)
        {

            panelCoinTotal3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }


    #region PowerUP
    /// <summary>
    /// The power-up count behind these flags rises by one for each Player trigger on an AchiPowerUp
    /// object.
    /// </summary>
    private void PowerUpBool()
    {
        if (powerUp1)
        {
            panelPowerUp1.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (powerUp2)
        {
            panelPowerUp2.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (powerUp3)
        {
            panelPowerUp3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Tier n of the asset goes to panelPowerUp n; for example, title[2], description[2] and
    /// image[2] fill panelPowerUp3.
    /// </summary>
    private void PowerUp()
    {

        // Child 1 takes the title, child 2 the description and child 0 the image; child 3 is left
        // for the unlock check in Update.
        panelPowerUp1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.title[0];
        panelPowerUp1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.description[0];
        panelPowerUp1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiPowerUp.image[0];

        panelPowerUp2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.title[1];
        panelPowerUp2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.description[1];
        panelPowerUp2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiPowerUp.image[1];

        panelPowerUp3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.title[2];
        panelPowerUp3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiPowerUp.description[2];
        panelPowerUp3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiPowerUp.image[2];

    }
    #endregion

    #region FishBonus
    /// <summary>
    /// Same three-tier fill for the fish bonus group; its asset needs entries at indices 0 to 2.
    /// </summary>
    private void FishBonus()
    {
        panelFishBonus1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.title[0];
        panelFishBonus1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.description[0];
        panelFishBonus1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiFishBonus.image[0];

        panelFishBonus2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.title[1];
        panelFishBonus2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.description[1];
        panelFishBonus2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiFishBonus.image[1];

        panelFishBonus3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.title[2];
        panelFishBonus3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiFishBonus.description[2];
        panelFishBonus3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiFishBonus.image[2];


    }
    #endregion

    #region MoonFish
    /// <summary>
    /// Fills the single moon fish panel from index 0; any further entries in the asset are not
    /// shown.
    /// </summary>
    private void MoonFish()
    {
        panelMoonFish.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiMoonFish.title[0];
        panelMoonFish.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiMoonFish.description[0];
        panelMoonFish.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiMoonFish.image[0];


    }
    #endregion

    #region CoinTotal
    /// <summary>
    /// Uses AchiCoinTotal, an asset separate from AchiCoin, so the two coin groups can carry
    /// different texts and images.
    /// </summary>
    private void Coin_Total()
    {

        panelCoinTotal1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.title[0];
        panelCoinTotal1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.description[0];
        panelCoinTotal1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoinTotal.image[0];

        panelCoinTotal2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.title[1];
        panelCoinTotal2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.description[1];
        panelCoinTotal2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoinTotal.image[1];

        panelCoinTotal3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.title[2];
        panelCoinTotal3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoinTotal.description[2];
        panelCoinTotal3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoinTotal.image[2];
    }
    #endregion
    #region CoinInGame
    /// <summary>
    /// Fills the in-run coin panels from AchiCoin indices 0 to 2.
    /// </summary>
    private void CoinInGame()
    {

        panelCoin1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.title[0];
        panelCoin1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.description[0];
        panelCoin1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoin.image[0];

        panelCoin2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.title[1];
        panelCoin2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.description[1];
        panelCoin2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoin.image[1];

        panelCoin3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.title[2];
        panelCoin3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiCoin.description[2];
        panelCoin3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiCoin.image[2];

    }
    #endregion
    #region Boss2
    /// <summary>
    /// Fills the second boss panels with the same child and index layout as the other groups.
    /// </summary>
    private void Boss_2()
    {

        panelBoss2Ach1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.title[0];
        panelBoss2Ach1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.description[0];
        panelBoss2Ach1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss2.image[0];

        panelBoss2Ach2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.title[1];
        panelBoss2Ach2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.description[1];
        panelBoss2Ach2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss2.image[1];

        panelBoss2Ach3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.title[2];
        panelBoss2Ach3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss2.description[2];
        panelBoss2Ach3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss2.image[2];

    }
    #endregion

    #region Boss1
    /// <summary>
    /// Fills the first boss panels in the same layout.
    /// </summary>
    private void Boss_1()
    {

        panelBoss1Ach1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.title[0];
        panelBoss1Ach1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.description[0];
        panelBoss1Ach1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss1.image[0];

        panelBoss1Ach2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.title[1];
        panelBoss1Ach2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.description[1];
        panelBoss1Ach2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss1.image[1];

        panelBoss1Ach3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.title[2];
        panelBoss1Ach3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiBoss1.description[2];
        panelBoss1Ach3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiBoss1.image[2];

    }
    #endregion
    #region Swipes
    /// <summary>
    /// Fills the swipe panels from AchiSwipe indices 0 to 2.
    /// </summary>
    private void Swipes()
     {

        panelSwipe1.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe.title[0];
        panelSwipe1.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe.description[0];
        panelSwipe1.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiSwipe .image[0];

        panelSwipe2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe.title[1];
        panelSwipe2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe.description[1];
        panelSwipe2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiSwipe .image[1];

        panelSwipe3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe.title[2];
        panelSwipe3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = AchiSwipe .description[2];
        panelSwipe3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = AchiSwipe .image[2];

    }
    #endregion
    #region Touchs
    /// <summary>
    /// Touch tiers use the fields panel, panel2 and panel3, the same ones Awake checks and
    /// TouchsBool updates.
    /// </summary>
    private void Touchs()
    {
        
        // This is the first line of the whole fill sequence to dereference panel and achiTouch.
        panel.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.title[0];
        panel.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.description[0];
        panel.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = achiTouch.image[0];

        panel2.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.title[1];
        panel2.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.description[1];
        panel2.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = achiTouch.image[1];

        panel3.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.title[2];
        panel3.transform.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>().text = achiTouch.description[2];
        panel3.transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = achiTouch.image[2];
    }
    #endregion






}
