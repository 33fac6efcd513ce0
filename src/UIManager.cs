/*
 * Switches the game's UI between the play, pause and game-over layouts and shows the boss timer.
 * It sits next to the GameManager it reads the player's money from. Some parts are toggled with
 * SetActive, while the pause and game-over panels open and close through an Animator bool named
 * Open. Awake only logs missing references, and Start sets up the play layout.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(GameManager))]
public class UIManager : MonoBehaviour
{
    GameManager gm;

    [Header("Texts")]
    public TextMeshProUGUI textGameOverMoney;
    [SerializeField] TextMeshProUGUI textTimerMinutes;
    [SerializeField] TextMeshProUGUI textTimerSeconds;

    [Header("Groups")]
    public GameObject panelDebug;
    public GameObject panelGameOver;
    public GameObject panelPause;
    [SerializeField] GameObject moneyCounter;
    [SerializeField] GameObject timerDisplay;

    [Header("Buttons")]
    public GameObject pauseButton;


    private void Awake()
    {
        gm = GetComponent<GameManager>();

        if (!gm)
        {
            Debug.LogError("" + this.name + " - UIManager [Awake]: Missing Game Manager component.");
        }

        if (!textGameOverMoney || !textTimerMinutes || !textTimerSeconds)
        {
            Debug.LogError("" + this.name + " - UIManager [Awake]: Missing Text reference.");
        }

        if (!panelDebug)
        {
            Debug.LogError("" + this.name + " - UIManager [Awake]: Missing Debug UI reference.");
        }

        if (!panelGameOver)
        {
            Debug.LogError("" + this.name + " - UIManager [Awake]: Missing Game Over Panel reference.");
        }

        if (!pauseButton)
        {
            Debug.LogError("" + this.name + " - UIManager [Awake]: Missing Pause Button reference.");
        }
    }

    public void Start()
    {
        // Play layout: pause button, money counter and pause panel active; debug panel and timer
        // hidden; game-over panel closed.
        panelDebug.SetActive(false);
        pauseButton.SetActive(true);
        moneyCounter.SetActive(true);
        panelPause.SetActive(true);
        timerDisplay.SetActive (false);
        panelGameOver.GetComponent<Animator>().SetBool("Open", false);
    }

    public void Lose()
    {
        // The money text is written before the game-over panel opens.
        UpdateGameOverTexts();

        panelGameOver.GetComponent<Animator>().SetBool("Open", true);
        panelDebug.SetActive(false);
        // The pause button, money counter and timer are hidden, and the pause panel closes,
        // leaving only the game-over panel open.
        pauseButton.SetActive(false);
        moneyCounter.SetActive(false);
        timerDisplay.SetActive(false);
        panelPause.GetComponent<Animator>().SetBool("Open", false);
    }

    public void Pause()
    {
        pauseButton.SetActive(false);
        // The debug panel is shown only while paused.
        panelDebug.SetActive(true);
        panelPause.GetComponent<Animator>().SetBool("Open", true);
    }

    public void UnPause()
    {
        pauseButton.SetActive(true);
        panelDebug.SetActive(false);
        panelPause.GetComponent<Animator>().SetBool("Open", false);
    }

    public void OpenPanelPause()
    {
        panelPause.GetComponent<Animator>().SetBool("Open", true);
    }

    public void ClosePanelPause()
    {
        panelPause.GetComponent<Animator>().SetBool("Open", false);
    }

    void UpdateGameOverTexts()
    {
        // Money is a float on the player; the cast truncates, so 12.9 shows as 0012.
        textGameOverMoney.text = ((int)gm.Player.money).ToString("0000");
    }

    #region Boss Timer

    public void SetBossTimer(int seconds)
    {
        // Example: 125 seconds shows 02 and 05; 6000 seconds shows 100 minutes as three digits.
        textTimerMinutes.text = (seconds / 60).ToString("00");
        textTimerSeconds.text = (seconds % 60).ToString("00");
    }

    public void ActivateBossTimer()
    {
        // Only shows the display; the numbers come from SetBossTimer.
        timerDisplay.SetActive(true);
    }

    public void DeactivateBossTimer()
    {
        timerDisplay.SetActive(false);
    }

    #endregion
}
