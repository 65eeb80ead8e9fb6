using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // We start the coroutine with our scene
        StartCoroutine(LoadAsyncOperation());
    }

    /// <summary>
    /// Loads the scene named by SceneChanger. Async progress stops at 0.9 until activation, and
    /// since activation is allowed, the scene switch itself ends this loop.
    /// </summary>
    IEnumerator LoadAsyncOperation()
    {
        // We create an async operation to load the next scene and continue executing the code
        AsyncOperation gameLoad = SceneManager.LoadSceneAsync(SceneChanger.MyInstance.nextSceneName);

        // While the load is not completed we keep showing the loading screen
        while (gameLoad.progress < 1)
        {
            yield return new WaitForEndOfFrame();
        }
    }

}
