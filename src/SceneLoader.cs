using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class SceneLoader : MonoBehaviour {

    public GameMode GameMode;

    public UnityEvent OnSceneLoadStart, OnSceneLoadOver;

    public void SetGameMode(GameMode _gameMode)
    {
        GameMode = _gameMode;
    }

    /// <summary>
    /// Loads the mode's scene additively if it is not loaded yet; if it is, unloads the active scene
    /// when the mode asks for that and it is another scene, then makes it active and raises the
    /// loaded events.
    /// </summary>
    public void LoadScene()
    {
        OnSceneLoadStart.Invoke();

        if (!SceneManager.GetSceneByName(GameMode.SceneName).IsValid())
        {
            StartCoroutine(LoadAsyncScene());
        }
        else
        {
            if (GameMode.UnloadPreviousSceneAfterLoad && SceneManager.GetActiveScene().name != GameMode.SceneName)
            {
                StartCoroutine(UnloadAsyncScene());
            }
            else
            {
                AsyncUnload_Completed(null);
            }
            return;
        }
    }
    
    IEnumerator UnloadAsyncScene()
    {
        // Unloads whatever scene is active, so this must run before the new scene is made active.
        AsyncOperation asyncUnload = SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        asyncUnload.completed += AsyncUnload_Completed;

        while (!asyncUnload.isDone)
            yield return null;
    }

    private void AsyncUnload_Completed(AsyncOperation obj)
    {
        // The loaded event fires only after the old scene is gone and the new one is active.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameMode.SceneName));
        GameMode.OnGameModeSceneLoadedEventToFire.Raise();
        OnSceneLoadOver.Invoke();
    }

    IEnumerator LoadAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(GameMode.SceneName, LoadSceneMode.Additive);
        asyncLoad.allowSceneActivation = true; // Az bude ready, zuapne se sam
        asyncLoad.completed += AsyncLoad_Completed;

        while (!asyncLoad.isDone)
            yield return null;
    }

    /// <summary>
    /// Both branches end by activating the new scene and raising the loaded events, directly or
    /// after unloading.
    /// </summary>
    private void AsyncLoad_Completed(AsyncOperation obj)
    {          
        if (GameMode.UnloadPreviousSceneAfterLoad)
        {
            StartCoroutine(UnloadAsyncScene());
        }
        else
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameMode.SceneName));
            GameMode.OnGameModeSceneLoadedEventToFire.Raise();
            OnSceneLoadOver.Invoke();
        }   
    }
}
