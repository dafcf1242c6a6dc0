/*
 * A fade-out starts the fade-to-black animation and asks the manager to load the next scene one
 * second later. SceneFadedIn re-enables the pause menu through the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadingScreen : MonoBehaviour
{
    [SerializeField]
    private GameplayManagerSO managerSO;
    [SerializeField]
    private Animator anim;

    public void SceneFadedIn()
    {
        managerSO.SetPauseMenuActive(true);
    }

    public void CallFadeOut()
    {
        anim.SetTrigger("FadeToBlack");
        StartCoroutine(CallSceneLoad());
    }

    IEnumerator CallSceneLoad()
    {
        // The one-second wait lets the fade play before the load starts.
        yield return new WaitForSeconds(1f);
        managerSO.CallNextSceneLoad();
    }
}
