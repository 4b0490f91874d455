/*
 * Drives the startup loading screen. Awake forces the six player data singletons to load or create
 * their save files, and Start picks the tutorial or the lobby on the first run. A coroutine then
 * loads that scene asynchronously while scrubbing a paused animation as a progress bar. Later
 * calls to LoadScene reuse the same loading scene with the given index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingOnStartGame : MonoBehaviour
{
    private static bool _isLoaded;
    private static bool _firstLoad = true;
    private static int _sceneToLoad = 1;
    private static int _loadingSceneIndex = 3;
    [SerializeField] private ThreadPriority _loadThreadPriority;
    [SerializeField] private Animation _loadingAnim;
    [SerializeField] private AnimationClip _loadingClip;
    private AsyncOperation _operation;
    private string _clipName;
    private bool _isTutorial;

    public static void LoadScene(int levelNum)
    {
        if (_isLoaded)
            return;
        _isLoaded = true;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        _sceneToLoad = levelNum;
        SceneManager.LoadScene(_loadingSceneIndex);
    }

    private void Awake()
    {
        // Init scriptable objects;
        var loadPlayerHeroes = AssetSingleton<PlayerHeroes>.Instance;
        var loadPlayerWeapons = AssetSingleton<PlayerWeapons>.Instance;
        var loadPlayerResources = AssetSingleton<PlayerResources>.Instance;
        var loadPlayerMissions = AssetSingleton<PlayerMissions>.Instance;
        var loadPlayerStages = AssetSingleton<PlayerStages>.Instance;
        var loadPlayerItems = AssetSingleton<PlayerItems>.Instance;

        _clipName = _loadingClip.name;
    }

    private void Start()
    {
        // A negative index set through LoadScene stops here with no load started.
        if (_sceneToLoad < 0)
            return;
        // first load open tutorial else open lobby
        if (_firstLoad)
        {
            _firstLoad = false;
            // Any stored value other than 1 sends the player to scene 1, the tutorial; a stored 1
            // sends them to scene 2, the lobby.
            _isTutorial = PlayerPrefs.GetInt("Tutorial", 0) != 1;
            _sceneToLoad = _isTutorial ? 1 : 2; // tutorial scene index, lobby index
        }
        StartCoroutine(LoadSceneRoutine(_sceneToLoad));
    }

    private IEnumerator LoadSceneRoutine(int sceneIndex)
    {
        // must play first before set anim state
        _loadingAnim.Play();
        // Speed 0 freezes the clip so normalizedTime can be set by hand from load progress.
        _loadingAnim[_clipName].speed = 0f;
        yield return new WaitForSeconds(1f);
        var lastProgress = 0f;
        Application.backgroundLoadingPriority = _loadThreadPriority;
        _operation = SceneManager.LoadSceneAsync(sceneIndex);
        _operation.allowSceneActivation = false;

        while (!DoneLoading())
        {
            yield return null;
            if (!Mathf.Approximately(_operation.progress, lastProgress))
            {
                _loadingAnim[_clipName].normalizedTime = _operation.progress;
                lastProgress = _operation.progress;
            }
        }

        _isLoaded = false;
        _loadingAnim[_clipName].normalizedTime = 1f;
        yield return new WaitForSeconds(1f);
        _operation.allowSceneActivation = true;
    }

    private bool DoneLoading()
    {
        // Unity holds progress at 0.9 while allowSceneActivation is false, so 0.9 means loaded and
        // waiting.
        return _operation.progress >= 0.9f;
    }
}
