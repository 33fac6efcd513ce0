/*
 * Scene singleton that holds the player, the UI manager, pause and loss state, and the global fish
 * speed. Awake finds the main camera, the UIManager and the PlayerManager, and works out the
 * aspect ratio scale. While the game is not paused, Update raises GlobalSpeed whenever the
 * Spawner's current phase has progression. Pause, Resume and Lose set the flags and drive the
 * matching UIManager calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(UIManager))]
public class GameManager : SingletonSemiGod<GameManager>
{
    private PlayerManager player;
    private UIManager uiManager;

    [Header("Swipe global settings")]
    public float swipeWeaknessLowMultiplier = 0.35f;
    public float swipeWeaknessMediumMultiplier = 0.7f;
    public float swipeWeaknessHighMultiplier = 1f;

    public bool bossfight;
    
    private bool paused;
    private bool lost;
    
    public GameObject activeEffect;
    public static readonly float SETUP_ASPECT = 0.5f;
    
    /// <summary>
    /// Static, so it survives a scene reload, but Awake recomputes it each time.
    /// </summary>
    private static float resizePercentage = 0f;
    private static Camera cam;

    #region Get/Set
    public PlayerManager Player => player;
    public UIManager UiManager => uiManager;

    public bool Paused => paused;
    public bool Lost => lost;
    public static float ResizePercentage => resizePercentage;

    #endregion

    #region fessserie

    [Header("Progression Parameters")]
    public float globalSpeedIncrement = 0.01f;
    public float waveDeltaIncrement = 0.01f;
    public float globalSpeedCap = 2.5f;
    [SerializeField, Range(0.0f, 2.5f)] private float globalSpeed = 1f; 
    public float GlobalSpeed
    {
        get
        {
            return globalSpeed;
        }
        set
        {
            // Any assigned value is clamped to 0 through globalSpeedCap.
            globalSpeed = Mathf.Clamp(value, 0, globalSpeedCap);
        }
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        cam = Camera.main;

        uiManager = GetComponent<UIManager>();
        
        player = FindObjectOfType<PlayerManager>();
        if (!player) Debug.LogError(this.name + " - GameManager [Awake]: PlayerInfo not found in scene.");

        if(!activeEffect) Debug.LogError(this.name + " - GameManager [Awake]: Missing Active Effect GameObject reference.");

        // Screen aspect over the reference aspect; a 9:16 screen gives 0.5625 / 0.5 = 1.125.
        resizePercentage = cam.aspect / SETUP_ASPECT;
    }

    void Update()
    {
        if (paused)
            return;
        // Both Instance and CurrentPhase must exist before progression is read.
        if(SingletonSemiGod<Spawner>.Instance && SingletonSemiGod<Spawner>.Instance.CurrentPhase.hasProgression)
            GlobalSpeed += globalSpeedIncrement * Time.deltaTime;
    }

    public void Lose()
    {
        // Pausing first stops fish movement and progression before the loss UI is shown.
        Pause();

        uiManager.Lose();
        
        lost = true;
    }

    public void ToggleGodMode(){
        player.godMode = !player.godMode;
    }

    public void TogglePause()
    {
        if (paused)
        {
            Resume();
            return;
        }

        Pause();
    }

    public void Pause()
    {
        paused = true;
        uiManager.Pause();
    }

    public void Resume()
    {
        paused = false;
        uiManager.UnPause();
    }

    public void Restart(){
        // Reloading the scene resets all scene state; static fields keep their values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
