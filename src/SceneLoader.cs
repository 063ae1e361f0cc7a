/*
 * Loads scenes asynchronously through coroutines on a loader that survives scene changes. The
 * loading-screen path first loads the scene named by loadScreenName and shows a banner, waits at
 * least four seconds and until that load finishes, then loads the target scene. The plain load
 * hides the banner once it completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Inv;


/// <summary>
/// Persistent loader. The first instance wins, and later copies destroy themselves.
/// </summary>
public class SceneLoader : MonoBehaviour
{

    public static SceneLoader instance;

    public int selectedLevel;
    public int selectedDelay = 10;
    public string loadScreenName;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void LoadScene(string nome)
    {
        StartCoroutine(LoadSceneCoroutine(nome));
    }

 

    public void LoadScene(string nome, bool loadScreen)
    {
        if(!loadScreen)
        {
            StartCoroutine(LoadSceneCoroutine(nome));
        }
        else
        {
            StartCoroutine(LoadSceneCoroutineLoadScreen(nome,loadScreenName));
        }
    }

    public void LoadScene(int index)
    {
        // Loads the scene at that index in the build settings.
        StartCoroutine(LoadSceneCoroutine(SceneUtility.GetScenePathByBuildIndex(index)));
        
    }

    private IEnumerator LoadSceneCoroutine(string nome)
    {

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(nome);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        AdManager.instance.HideBanner();
    }

    private IEnumerator LoadSceneCoroutineLoadScreen(string nome, string loadScreenNome)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(loadScreenNome);

        AdManager.instance.ShowBanner();

        // The wait runs while the loading-screen scene loads in the background, so that screen
        // stays up at least four seconds.
        yield return new WaitForSeconds(4f);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        // Started from this persistent object, so the second load keeps running after the
        // loading-screen scene replaces the previous one.
        StartCoroutine(LoadSceneCoroutine(nome));
    }
}
