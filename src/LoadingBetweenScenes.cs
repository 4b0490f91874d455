/*
 * Moves between scenes through a loading scene. The static LoadScene records the target and opens
 * scene index 3. The instance in that scene then loads the target asynchronously, fills a progress
 * image, and activates the target after a pause.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingBetweenScenes : MonoBehaviour
{
    private static bool _isLoaded;
    private static string _sceneToLoad = "1";
    private static readonly int _loadingSceneIndex = 3;
    [SerializeField] private ThreadPriority _loadThreadPriority;
    [SerializeField] private Image _progress;
    [SerializeField] private Image _bgImage;
    [SerializeField] private Sprite[] _bgSprites;
    private AsyncOperation _operation;

    public static void LoadScene(int levelNum)
    {
        // _isLoaded blocks further requests until the loading scene reaches its final stage;
        // negative indices are ignored.
        if (_isLoaded ||
        levelNum < 0)
            return;

        _isLoaded = true;
        _sceneToLoad = levelNum.ToString();
        // High priority speeds the synchronous switch into the loading scene; Start later sets the
        // inspector value.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        SceneManager.LoadScene(_loadingSceneIndex);
    }

    public static void LoadScene(string sceneName)
    {
        if (_isLoaded)
            return;
        _isLoaded = true;
        _sceneToLoad = sceneName;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        SceneManager.LoadScene(_loadingSceneIndex);
    }

    private IEnumerator Start()
    {
        var lastProgress = 0f;

        _progress.fillAmount = 0f;
        _bgImage.sprite = _bgSprites[Random.Range(0, _bgSprites.Length)];

        yield return new WaitForSeconds(2f);
        Application.backgroundLoadingPriority = _loadThreadPriority;
        _operation = SceneManager.LoadSceneAsync(_sceneToLoad);
        // With activation held back, Unity stops progress at 0.9, so the loop below ends there
        // rather than at 1.
        _operation.allowSceneActivation = false;

        while (_operation.progress < 0.9f)
        {
            yield return null;
            if (!Mathf.Approximately(_operation.progress, lastProgress))
            {
                lastProgress = _operation.progress;
                _progress.fillAmount = lastProgress;
            }
        }

        // Clearing the flag here lets a new LoadScene request be accepted while the final
        // two-second pause runs.
        _isLoaded = false;
        _progress.fillAmount = 1f;
        yield return new WaitForSeconds(2f);
        _operation.allowSceneActivation = true;
    }
}
