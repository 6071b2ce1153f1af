/*
 * Sets up a block-puzzle round and handles pausing. Start initializes the block manager, the
 * result and menu windows and the block release bonus hook, then asks MainManager to open an
 * information dialog. Each frame, Escape toggles the menu and pauses or resumes blocks and the
 * time gauge, unless a result is showing.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public BlockManager blockManager;
    public ResultWindow resultWindow;
    public UISprite resultLogo;
    public UISprite clearLogo;
    public UISprite gameOverLogo;
    public Window menuWindow;

    /// <summary>
    /// Time gauge stop state saved by Stop, so StopFinish restores it instead of always resuming; a
    /// gauge that was already stopped stays stopped after the menu closes.
    /// </summary>
    private bool timeStopTemp;
    public TimeGauge timeGauge;
    public Score score;
    public Effect effect;
    [HideInInspector]
    public bool resultFlag = false;

    public float timeBonus = 0.175f;

    void OnEnable()
    {
    }
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初期処理
    /// </summary>
    protected void Init()
    {
        InitBlockManager();
        InitWindow();
        InitBlockReleaseBonus();
        MainManager.instance.OpenInformationDialog((int)MainManager.AdList.Id.INFO_FLAG_EASY_OR_HARD);
    }

    protected void Update()
    {
        UpdateMenuWindow();
    }

    /// <summary>
    /// ブロック管理の初期化
    /// </summary>
    private void InitBlockManager()
    {
        blockManager.Init();
    }

    /// <summary>
    /// ウィンドウの初期化
    /// </summary>
    private void InitWindow()
    {
        resultWindow.InitOpenAnimation();
        menuWindow.Init();
        // Logos are made active but fully transparent, so they exist in the scene yet are
        // invisible.
        if (!resultLogo.gameObject.activeSelf)
        {
            resultLogo.gameObject.SetActive(true);
        }
        if (!clearLogo.gameObject.activeSelf)
        {
            clearLogo.gameObject.SetActive(true);
        }
        if (!gameOverLogo.gameObject.activeSelf)
        {
            gameOverLogo.gameObject.SetActive(true);
        }
        resultLogo.alpha = 0f;
        clearLogo.alpha = 0f;
        gameOverLogo.alpha = 0f;
    }

    protected void Stop()
    {
        blockManager.stopFlag = true;
        timeStopTemp = timeGauge.stop;
        timeGauge.stop = true;
    }

    protected void StopFinish()
    {
        blockManager.stopFlag = false;
        timeGauge.stop = timeStopTemp;
    }

    void OnApplicationPause()
    {
    }
    /// <summary>
    /// ブロック消したときにたまに増える＋(あと何らかの挙動)
    /// </summary>
    private void InitBlockReleaseBonus()
    {
        // Removing before adding keeps the handler registered only once if Init runs again.
        blockManager.blockReleaseFuncs.Remove(BlockReleaseBonus);
        blockManager.blockReleaseFuncs.Add(BlockReleaseBonus);
        score.currentValue = 0;
        // The round starts with the time gauge stopped.
        timeGauge.stop = true;
    }

    /// <summary>
    /// ブロック消したときにたまに増える＋(あと何らかの挙動)
    /// </summary>
    private void BlockReleaseBonus()
    {
        // Score gained is the release score times the combo count, e.g. 100 at combo 3 adds 300.
        // The effect receives releaseTotal scaled the same way.
        score.currentValue += blockManager.releaseScore * blockManager.comboCount;
        effect.TweenEffect(blockManager.releaseTotal * blockManager.comboCount);
    }

    private void UpdateMenuWindow()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the result window is active or resultFlag is set, so the
            // menu cannot open over a result.
            if (!resultWindow.gameObject.activeSelf && !resultFlag)
            {
                if (menuWindow.openFlag)
                {
                    menuWindow.Close();
                    StopFinish();
                }
                else
                {
                    menuWindow.Open();
                    Stop();
                }
            }
        }
    }
}
