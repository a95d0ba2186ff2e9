/*
 * Loads a scene asynchronously behind a progress bar, showing only the world art that matches
 * PlayerData.currentWorld. LoadScene ignores calls while a load is running. The coroutine waits
 * half a real-time second, then activates the scene once loading reaches 0.9, or forces a
 * synchronous load after five seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour {

    [SerializeField] private GameObject background;
    [SerializeField] private Slider slider;
    [SerializeField] private GameObject[] worlds;

    private bool loadingScene;

    private void Start () {

        background.SetActive (false);

        for (int i = 0; i < worlds.Length; i++) {
            worlds[i].SetActive (i == PlayerData.currentWorld);
        }
    }

    public void LoadScene (string sceneName) {
        if (!loadingScene) {
            loadingScene = true;
            StartCoroutine (LoadAsyncScene (sceneName));
        }
    }

    IEnumerator LoadAsyncScene (string sceneName) {

        AsyncOperation async = SceneManager.LoadSceneAsync (sceneName);
        async.allowSceneActivation = false;
        Time.timeScale = 1f;
        yield return new WaitForSecondsRealtime (0.5f);

        float startTime = Time.unscaledTime;
        background.SetActive (true);

        while (!async.isDone) {
            // Unity holds progress at 0.9 while activation is off, so it is rescaled to 0–1 and
            // floored at 0.15: progress 0.45 shows 0.5, and progress 0.05 shows 0.15.
            slider.value = Mathf.Clamp (Mathf.Clamp01 (async.progress / 0.9f), 0.15f, 1);

            if (async.progress >= 0.9f) {
                loadingScene = false;
                async.allowSceneActivation = true;
            }

            if (Time.unscaledTime - startTime >= 5f) {
                Debug.Log ("############ FORCE LOAD ############");
                SceneManager.LoadScene (sceneName);
                yield break;
            }

            yield return null;
        }

        yield return new WaitForSecondsRealtime (0.5f);
    }
}
