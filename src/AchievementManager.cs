/*
 * Counts player actions in static counters and, each frame, turns them into the static unlock
 * flags that the Achievement panels read. For touches, swipes, both bosses, coins and power-ups,
 * the asset's num array supplies three thresholds; a counter at or above one sets that tier's
 * flag. Flags are only ever set here, never cleared. The coin-total group also compares against,
 * and writes, a best count in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchievementManager : SingletonSemiGod<AchievementManager>
{
    /// <summary>
    /// These assets supply thresholds only: num[0], num[1] and num[2] gate tiers 1, 2 and 3.
    /// </summary>
    public SOAchievement achiSO;
    public SOAchievement achiSwipe;
    public SOAchievement Boss1;
    public SOAchievement Boss2;
    public SOAchievement Coin;
    public SOAchievement CoinTotal;
    public SOAchievement MoonFish;
    public SOAchievement PowerUp;
    /// <summary>
    /// The counters are static so other scripts can raise them through the class name, as
    /// AchiPowerUp does with countPowerUp.
    /// </summary>
    public static int count;
    public static int countSwipe;
    public static int countBoss1;
    public static int countBoss2;
    public static int countCoin;
    public static int countMoonFish;
    public static int countPowerUp;
    protected override void Awake()
    {
        base.Awake();
        // Keeps this object alive across scene loads, so its Start, and the counter reset inside
        // it, runs once rather than on every scene change.
        DontDestroyOnLoad(this);
    }
    // Start is called before the first frame update
    void Start()
    {   
        count = 0;
        countSwipe = 0;
        countBoss1 = 0;
        countBoss2 = 0;
        countCoin = 0;
        countMoonFish = 0;
        countPowerUp = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // All groups are rechecked every frame. A counter that passes several thresholds at once
        // sets all of those flags in the same frame; for example, count 50 against 5, 20 and 50
        // sets all three.
        Touchs();
        Swipe();
        Boos1();
        Boos2();
        CoinSimple();
        Coin_Total();
        Power_Up();
        // Loads the scene by name, so a scene called Achievement must be in the build; the
        // counters carry over because this object is kept.
        if (Input.GetKeyDown(KeyCode.P))
        {
            SceneManager.LoadScene("Achievement");
        }
    }
    void Touchs()
    {
        // A tier unlocks once a frame sees the counter at or past its threshold, also when the
        // counter moves past it between two frames. Each num array needs at least three entries.
        if (count >= achiSO.num[0])
        {
            Achievement.touch1 = true;       
        }
        if (count >= achiSO.num[1])
        {
            Achievement.touch2 = true;
        }
        if (count >= achiSO.num[2])
        {
            Achievement.touch3 = true;

        }
    }
    void Swipe ()
    {
        if (countSwipe >= achiSwipe.num[0])
        {
            Achievement.swipe1 = true;
        }
        if (countSwipe >= achiSwipe.num[1])
        {
            Achievement.swipe2 = true;
        }
        if ( countSwipe >= achiSwipe.num[2])
        {
            Achievement.swipe3 = true;
        }
    }
    void Boos1 ()
    {
        if (countBoss1 >= Boss1.num[0])
        {
            Achievement.boss1A = true;
        }
        if (countBoss1 >= Boss1.num[1])
        {
            Achievement.boss1B = true;
        }
        if (countBoss1 >= Boss1.num[2])
        {
            Achievement.boss1C = true;
        }
    }
    void Boos2()
    {
    if (countBoss2 >= Boss2.num[0])
        {
            Achievement.boos2A = true;
        }
    if (countBoss2 >= Boss2.num[1])
        {
            Achievement.boos2B = true;
        }
    if (countBoss2 >= Boss2.num[2])
        {
            Achievement.boos2C = true;
        }
    }
    void CoinSimple()
    {
        if (countCoin >= Coin.num[0])
        {
            Achievement.coin1 = true;
        }
        if (countCoin >= Coin.num[1])
        {
            Achievement.coin2 = true;
        }
        if (countCoin >= Coin.num[2])
        {
            Achievement.coin3 = true;
        }

    }
    void Coin_Total()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first run compares with 0.
        // Example: saved 50, thresholds 10, 100, 500, countCoin 120. Since 120 beats 50, the first
        // two checks write 120 and set coinTotal1 and coinTotal2, and the third fails. On the next
        // frame 120 > 120 is false, so nothing runs until the count grows.
        if (countCoin > PlayerPrefs.GetInt("TotalCoin"))
        {
            if (countCoin >= CoinTotal.num[0])
            {
                // Only the count is saved; the flags live in static memory and start false on each
                // launch.
                PlayerPrefs.SetInt("TotalCoin", countCoin);
                Achievement.coinTotal1 = true;
                Debug.Log("coin totales " + countCoin);
            }
            if (countCoin >= CoinTotal.num[1])
            {
                PlayerPrefs.SetInt("TotalCoin", countCoin);
                Achievement.coinTotal2 = true;
            }
            if (countCoin >= CoinTotal.num[2])
            {
                PlayerPrefs.SetInt("TotalCoin", countCoin);
                Achievement.coinTotal3 = true;
            }
        }

    }

    private void Power_Up()
    {
        if (countPowerUp >= PowerUp.num[0])
        {
            Achievement.powerUp1 = true;
        }
        if (countPowerUp >= PowerUp.num[1])
        {
            Achievement.powerUp2 = true;
        }
        if (countPowerUp >= PowerUp.num[2])
        {
            Achievement.powerUp3 = true;
        }
    }

    void Touchs_()
    {
        //Touchs
        for (int i = 0; i < 3; i++)
        {
            if (count == achiSO.num[i])
            {
                Achievement.touch1 = true;
            }
           
        }

        //Swipes
        for (int i = 0; i < 3; i++)
        {
            if (countSwipe == achiSwipe.num[i])
            {
                Achievement.swipe1 = true;
            }
           
        }

        //boss1
        for (int i = 0; i < 3; i++)
        {
            if (countBoss1 == Boss1.num[i])
            {
                Debug.Log("achievement boss1" + Boss1.num[i]);
            }

        }

        //boss2
        for (int i = 0; i < 3; i++)
        {
            if (countBoss2 == Boss2.num[i])
            {
                Debug.Log("achievement boss2" + Boss2.num[i]);
                Achievement.boos2A = true;
            }

        }

        //coin
        for (int i = 0; i < 3; i++)
        {
            if (countCoin == Coin.num[i])
            {
                Achievement.coin1 = true;
            }

        }


        //PowerUp
        for (int i = 0; i < 3; i++)
        {
            if (countPowerUp == PowerUp.num[i])
            {
                Achievement.powerUp1 = true;
            }

        }
    }
}
