/*
 * Loads scenes one at a time behind the IsLoading flag, optionally with a loading panel that shows
 * progress. EnterScene starts AsyncLoadLevel, which holds activation until progress reaches 0.8
 * and then lets the scene switch. After the switch, OnSceneEntered updates CurrentScene and
 * PrevScene, unloads unused assets and runs a one-shot callback set by SetLoadComplateAction. A
 * quit requested mid-load is cancelled and carried out once the load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

//场景管理
public class SceneController : Singleton<SceneController>
{
    private Action loadComplateAction;
    public static bool isBack = false;

    public string SceneToLoad { get; private set; }
    public string CurrentScene { get; private set; }
    public string PrevScene { get; private set; }
    public bool IsLoading { get; private set; }
    public float LoadProgress { get; private set; }
    public bool ApplicationIsQuitting { get; private set; }

    private object loadSceneLock = new object();

    /// <summary>
    /// The callback runs once after the next completed load and is then cleared; setting it again
    /// replaces any earlier one.
    /// </summary>
    public void SetLoadComplateAction(Action action)
    {
        loadComplateAction = action;
    }

    // Use this for initialization
    void Start()
    {
       
    }
    /// <summary>
    /// Scenes entered going forward, in order. Back and replay loads are not added, and FinishScene
    /// removes the first matching name.
    /// </summary>
    List<string> sceneIds = new List<string>();

    public void EnterScene(string sceneId,bool showLodingScene = false)
    {
        EnterScene(sceneId, false, showLodingScene);
    }
    
    public void FinishScene(string sceneId)
    {
        sceneIds.Remove(sceneId);
    }

    public void EnterScene(string sceneId,bool isBack,bool showLodingScene = false)
    {
        // Checked again under the lock so two callers cannot both start a load. A call made while
        // a load runs is dropped, not queued.
        if (!IsLoading)
        {
            lock (loadSceneLock)
            {
                if (!IsLoading)
                {
                    IsLoading = true;
                    SceneToLoad = sceneId;
                    if (!isBack)
                    {
                        sceneIds.Add(sceneId);
                    }
                    StartCoroutine(AsyncLoadLevel(SceneToLoad, showLodingScene));
                }

            }
        }
    }

    /// <summary>
    /// Reloads the current scene as a back load, so it is not recorded in sceneIds, and restores
    /// normal time scale.
    /// </summary>
    public void Replay()
    {
        EnterScene(CurrentScene, true);
        Time.timeScale = 1;
    }
    public void BackScene( bool showLodingScene = false)
    {
        EnterScene("01HomePage", true, showLodingScene);
    }

    void OnSceneEntered()
    {
        lock (loadSceneLock)
        {

            // A quit cancelled during the load is carried out here instead of finishing the scene
            // switch.
            if (ApplicationIsQuitting)
            {
                Application.Quit();
                return;
            }

            //releasing all assets from memory
            Resources.UnloadUnusedAssets();

            PrevScene = CurrentScene;
            CurrentScene = SceneToLoad;
            SceneToLoad = null;
            IsLoading = false;

            if(loadComplateAction!=null)
            {
                loadComplateAction();                
            }
            loadComplateAction = null;
        }
    }

    IEnumerator AsyncLoadLevel(string level, bool showLoadingScene)
    {
        GameObject loadingObject = null;
        
        if (showLoadingScene)
        {
            loadingObject = Instantiate(Resources.Load("Prefabs/Loading"))as GameObject;

            GameObject canvasObject = GameObject.Find("Canvas");
            loadingObject.transform.parent = canvasObject.transform;
            loadingObject.transform.localPosition = Vector3.zero;
            loadingObject.transform.localScale = Vector3.one;
            loadingObject.GetComponent<LoadingPanel>().SetScene(level);

            // Reloading initMonster or final onto itself uses a smaller panel scale.
            if (CurrentScene != null&&CurrentScene.Equals("initMonster")&&level.Equals("initMonster"))
            {
                loadingObject.transform.localScale = Vector3.one* 0.88f;
            }
            if (CurrentScene != null && CurrentScene.Equals("final") && level.Equals("final"))
            {
                loadingObject.transform.localScale = Vector3.one * 0.369f;
            }
        }

        yield return new WaitForSeconds(0.2f);
		// Start an asynchronous operation to load the scene that was passed to the LoadNewScene coroutine.
        AsyncOperation status;
        // Activation is held back so the switch waits until the progress check below lets it
        // through.
        status = Application.LoadLevelAsync(level);
        status.allowSceneActivation = false;

		while (!status.isDone)
		{
            LoadProgress = status.progress;
        
            if(showLoadingScene)
            {
                loadingObject.GetComponent<LoadingPanel>().SetProgress(LoadProgress);
            }

            // With activation held back, Unity stops reporting progress at 0.9 and isDone stays
            // false, so the loop leaves at 0.8 instead of waiting on isDone.
            if (LoadProgress >= 0.8f)//公示以0.9的时候改变scene会导致加载界面直接黑屏（似乎这样显示十分的不亲切）
            {
                break;
            }

			yield return null;
		}
        status.allowSceneActivation = true;
        yield return status;
        // The panel sits under the old scene's Canvas, so the switch may have destroyed it; the
        // null checks cover that.
        if (showLoadingScene && loadingObject!=null)
        {
            loadingObject.GetComponent<LoadingPanel>().SetText("OnSceneEntered ready");//加载场景完毕，切换场景”
        }
        OnSceneEntered();
        if (showLoadingScene && loadingObject != null)
        {
            loadingObject.GetComponent<LoadingPanel>().SetText("OnSceneEntered ready to Destory");//加载场景完毕，切换场景”
            Destroy(loadingObject);
        }
    }

    void OnDestroy()
    {
        if (IsLoading)
        {
            StopCoroutine("AsyncLoadLevel");
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Cancels quitting while a load runs and sets a flag so that OnSceneEntered quits after the
    /// load.
    /// </summary>
    void OnApplicationQuit()
    {
        if (IsLoading)
        {
            ApplicationIsQuitting = true;
            Application.CancelQuit();
        }
    }
}
