/*
 * Credits-screen hooks that show the skip button or load the next scene through SceneSwapper,
 * either at once or after 2.5 seconds of scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndScreenCreditController : MonoBehaviour
{
    [SerializeField] private SceneSwapper sceneSwapper;
    [SerializeField] private Button skipButton;

    public void CallSceneSwap()
    {
        sceneSwapper.LoadScene();
    }
    public void CallSkipButtonActive()
    {
        skipButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns at once, and each call starts its own delayed load.
    /// </summary>
    public void ScreenFadeEarly()
    {
        StartCoroutine(DelayedSceneCall());
    }

    private IEnumerator DelayedSceneCall()
    {
        yield return new WaitForSeconds(2.5f);
        CallSceneSwap();
    }
}
