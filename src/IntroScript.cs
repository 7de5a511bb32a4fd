/*
 * Plays a looping loading animation and, 1.5 seconds after Awake, starts loading the scene named
 * game in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class IntroScript : MonoBehaviour
{
    public Image loading;
    public Text loadingText;
    AsyncOperation async = new AsyncOperation();

    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(loadGame());
        LoadingAnimation();
    }

    void LoadingAnimation()
    {
        // Zero-length tweens snap alpha to 0.2 and scale to 0.9, so the endless yoyo loops below
        // pulse between those values and full.
        loading.DOFade(0.2f, 0f);
        loading.DOFade(1.0f, 1f).SetLoops(-1, LoopType.Yoyo);
        loading.transform.DOScale(0.9f, 0f);
        loading.transform.DOScale(1.0f, 1f).SetLoops(-1, LoopType.Yoyo);
        loadingText.text = string.Empty;
        loadingText.DOText("...", 1f, true, ScrambleMode.None).SetLoops(-1, LoopType.Yoyo);
    }

    IEnumerator loadGame()
    {
        yield return new WaitForSeconds(1.5f);
        // The scene loads without blocking, so the animation keeps running meanwhile.
        async = SceneManager.LoadSceneAsync("game");
        yield return null;
    }
}
