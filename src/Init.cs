/*
 * At startup, loads the "Game" scene asynchronously and updates LoadBar every frame until the load
 * is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Init : MonoBehaviour
{
    [SerializeField] Image LoadBar;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadGame());
    }
    IEnumerator LoadGame()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("Game");
        while(!operation.isDone)
        {
            // Progress stays at 0.9 until the scene activates, so 0.45 gives a half bar and 0.9 a
            // full one.
            LoadBar.fillAmount = Mathf.Clamp01(operation.progress / 0.9f);
            yield return null;
        }
    }
}
