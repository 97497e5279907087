/*
 * Loads a scene in two stages. LoadLoadingSCene keeps this object alive, switches to
 * LoadingScreenScene and schedules ShowLoading after 0.5 seconds and ActiveLoading after 2.2
 * seconds. ActiveLoading starts LoadNewScene, which loads the target asynchronously and writes the
 * percentage to LoadingText until DoneLoading is true. It then fades the text and activates the
 * scene 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{

    GameObject findText;
    private LoadSceneMode loadscenemode;
    private AsyncOperation AsyncLoadingOp;
    private string SceneToLoad;
    private float progress = 0f;
    private float currentProgress = 0f;


    IEnumerator LoadNewScene(string sceneName)
    {
        findText = GameObject.Find("LoadingText");

        AsyncLoadingOp = SceneManager.LoadSceneAsync(sceneName);


        if (loadscenemode == LoadSceneMode.Single)
        {
            AsyncLoadingOp.allowSceneActivation = false;
        }





        while (!DoneLoading())
        {





            // The text is rewritten only when progress changes, not every frame.
            if (!Mathf.Approximately(AsyncLoadingOp.progress, progress))
            {

                currentProgress = AsyncLoadingOp.progress;

                progress = AsyncLoadingOp.progress;

                // Progress 0.45 shows as "Loading...45%".
                findText.GetComponent<Text>().text = "Loading..." + (AsyncLoadingOp.progress * 100).ToString("0") + "%";
            }
            yield return null;
        }
        findText.GetComponent<Text>().text = "Loading...100%";
        HideLoading();


        // Waits while the 3-second fade from HideLoading is still running.
        yield return new WaitForSeconds(1.5f);


        if (loadscenemode == LoadSceneMode.Additive)
        {
            SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            AsyncLoadingOp.allowSceneActivation = true;
        }



    }

    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    bool DoneLoading()
    {
        // With activation held, Unity stops progress at 0.9, so 0.9 counts as loaded in Single
        // mode; Additive waits for isDone.
        return (loadscenemode == LoadSceneMode.Additive && AsyncLoadingOp.isDone)|| (loadscenemode == LoadSceneMode.Single && AsyncLoadingOp.progress >= 0.9f);
    }


    public void LoadLoadingSCene(string getScenetoLoad)
    {
        // This object survives the scene change so that the Invoke calls below fire.
        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene("LoadingScreenScene");
        SceneToLoad = getScenetoLoad;

        Invoke("ShowLoading", 0.5f); // incase if text fail to create
        Invoke("ActiveLoading", 2.2f); // This is for the UI(Loading screen) stuffs cause
                                       // Loading into the level immediatly will crash....



    }

    void ActiveLoading()
    {

        StartCoroutine(LoadNewScene(SceneToLoad));
    }



    void ShowLoading()
    {
        findText = GameObject.Find("LoadingText");


        // Sets alpha to 0 at once, then fades in over 2 seconds, ignoring timeScale.
        findText.GetComponent<Text>().CrossFadeAlpha(0.0f, 0.0f, true);
        findText.GetComponent<Text>().text = "Loading...";
        findText.GetComponent<Text>().CrossFadeAlpha(1.0f, 2.0f, true);
    }

    void HideLoading()
    {
        findText = GameObject.Find("LoadingText");
        findText.GetComponent<Text>().CrossFadeAlpha(0.0f, 3.0f, true);
    }




}
