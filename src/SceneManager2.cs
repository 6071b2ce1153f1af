/*
 * Keeps one persistent object that fades a UI panel out, loads the next scene asynchronously and
 * fades back in. Update runs whichever step updateFunc holds: fade-in, fade-out or a no-op. Load
 * starts LoadCoroutine with scene activation held back and switches to fade-out. When the fade-out
 * finishes it sets sceneChangeTiming, and the coroutine then lets the scene activate, waits for
 * it, clears nextSceneName and restarts fade-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン管理者
/// </summary>
public class SceneManager2 : MonoBehaviour
{
    /// <summary>
    /// フェードスプライト
    /// </summary>
    public UIPanel fadeSprite;

    /// <summary>
    /// フェード時間
    /// </summary>
    public float fadeTime;

    /// <summary>
    /// フェードタイマー
    /// </summary>
    float fadeTimer;

    /// <summary>
    /// 更新アクション
    /// </summary>
    System.Action updateFunc;

    /// <summary>
    /// 次のシーンの名前
    /// </summary>
    string nextSceneName;

    /// <summary>
    /// 非同期シーン演出
    /// </summary>
    AsyncOperation asyncOperation;

    /// <summary>
    /// シーン切り替えタイミングか？
    /// </summary>
    bool sceneChangeTiming;

    /// <summary>
    /// 唯一のシングルトンインスタンスを取得する
    /// </summary>
    public static SceneManager2 instance { get; private set; }

    /// <summary>
    /// 起動
    /// </summary>
    void Awake()
    {
        // A second copy destroys only this component, not its game object, and the first instance
        // stays across scene loads.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        updateFunc = UpdateFadein;
        // Starting the timer at fadeTime makes alpha 1, so the first scene opens fully covered and
        // then fades in.
        fadeTimer = fadeTime;

        if (!fadeSprite)
        {
            Debug.LogError("fadeSprite");
        }
    }

    /// <summary>
    /// 開始
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        updateFunc();
    }

    /// <summary>
    /// なにも処理しない
    /// </summary>
    void UpdateDummy()
    {
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    void UpdateFadeout()
    {
        fadeTimer += Time.deltaTime;
        // Alpha is the elapsed fraction: with fadeTime 0.5, after 0.25 s alpha is 0.5; it is set
        // before the clamp below.
        fadeSprite.alpha = fadeTimer / fadeTime;

        if (fadeTimer < fadeTime)
        {
            // 継続
            return;
        }

        // フェードアウト終了
        fadeTimer = fadeTime;
        updateFunc = UpdateDummy;
        sceneChangeTiming = true;
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    void UpdateFadein()
    {
        fadeTimer -= Time.deltaTime;
        fadeSprite.alpha = fadeTimer / fadeTime;

        if (fadeTimer > 0f)
        {
            // 継続
            return;
        }

        // フェードイン終了
        fadeTimer = 0f;
        updateFunc = UpdateDummy;
    }

    /// <summary>
    /// シーン切り替えを開始する
    /// </summary>
    public void Load(string sceneName)
    {
        // Requests are ignored while a change is in progress, because nextSceneName is only
        // cleared at the end of LoadCoroutine.
        if(string.IsNullOrEmpty(nextSceneName) != true)
        {
            return;
        }

        // Time.timeScale is reset to 1 so the fade, which steps by Time.deltaTime, still advances
        // if the game was paused.
        Time.timeScale = 1f;
        nextSceneName = sceneName;
        StartCoroutine(LoadCoroutine());
        updateFunc = UpdateFadeout;
    }

    /// <summary>
    /// シーン切り替えを開始するコルーチン
    /// </summary>
    public IEnumerator LoadCoroutine()
    {
        asyncOperation = Application.LoadLevelAsync(nextSceneName);
        // Holding activation keeps the new scene from appearing until the fade-out has covered the
        // screen.
        asyncOperation.allowSceneActivation = false;

        while (sceneChangeTiming != true)
        {
            yield return null;
        }

        sceneChangeTiming = false;
        asyncOperation.allowSceneActivation = true;

        while(asyncOperation.isDone != true)
        {
            yield return null;
        }

        nextSceneName = null;
        updateFunc = UpdateFadein;
    }
}
