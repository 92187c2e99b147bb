/*
 * On start, begins loading the GoMiner scene asynchronously and yields once per frame until Unity
 * reports that the load is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(SceneSwitcherCoroutine());
    }

    private IEnumerator SceneSwitcherCoroutine()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("GoMiner");
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
