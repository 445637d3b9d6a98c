/*
 * Waits on the logo screen until ResourceManager.fLoadRate is exactly 1, then loads the
 * RockManLobby scene asynchronously; bLoadLobby makes sure that load is started only once.
 */
using UnityEngine;
using System.Collections;

public class LogoMain : MonoBehaviour 
{
    private bool bLoadLobby = false;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (false == bLoadLobby)
        {
            if (1f == ResourceManager.instance.fLoadRate)
            {
                bLoadLobby = true;

                StartCoroutine("LoadingProc", "RockManLobby");
            }
        }
    }

    public IEnumerator LoadingProc(string sSceneName)
    {
        AsyncOperation Async = Application.LoadLevelAsync(sSceneName);
        
        while (!Async.isDone)
        {
            yield return true;
        }
    }
}
