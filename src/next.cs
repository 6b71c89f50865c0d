/*
 * Splash controller that outlives scene changes and loads the next scene asynchronously. Start
 * keeps the object across loads, registers it as splashInstance and calls
 * LoadNextScene(mainMenuName) after splashTimer seconds. LoadNextScene works only after Start has
 * set splashInstance. When a load finishes, the splash sprite is hidden, since the object itself
 * stays alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class next : MonoBehaviour
{
    public bool canshowLogs;
    public static next splashInstance;
    public float splashTimer;
    public string mainMenuName = "01 menu";
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        splashInstance = this;
        AppControllerAds.PutOffLogs = canshowLogs;
   
        Invoke("Fun", splashTimer);
    }
    void Fun()
    {
        LoadNextScene(mainMenuName);
    }
    public static void LoadNextScene(string name)
    {
        // Starting the coroutine by name means the scene name has to be wrapped in an object
        // array.
        splashInstance.StartCoroutine("LoadYourAsyncScene", new object[] { name });
    }
    IEnumerator LoadYourAsyncScene(object[] parms)
    {
        var name = parms[0].ToString();
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(name);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        GetComponent<SpriteRenderer>().enabled = false;
    }

}
