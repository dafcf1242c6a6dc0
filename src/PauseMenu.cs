/*
 * Pauses and resumes play. Escape invokes the pause or continue button's onClick depending on
 * isMenuActive, so the key goes through the same listeners as a click. Pausing stops time, swaps
 * the visible buttons and shows a dark overlay. It also turns off the trail, drawing and timer
 * sounds through the shared gameplay asset and sets the FMOD parameter isPaused, and unpausing
 * reverses these steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;
public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO managerSO;
    [SerializeField] private Button pauseButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button quitButton;
    [SerializeField] private Image darknessUI;

    [SerializeField] private bool isTut;
    private bool isMenuActive;

    private void Awake()
    {
        managerSO.SetPauseMenu(this, false);
        // Outside the tutorial this object starts inactive, so its Escape handling in Update stays
        // off until something reactivates it.
        gameObject.SetActive(isTut);
    }
    private void Update()
    {
        // Update still runs while Time.timeScale is 0, so Escape works while paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isMenuActive)
            {
                continueButton.onClick.Invoke();
            }
            else
            {
                pauseButton.onClick.Invoke();
            }
        }
    }
    public void CallPause()
    {
        isMenuActive = true;

        pauseButton.gameObject.SetActive(false);
        continueButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
        darknessUI.gameObject.SetActive(true);

        Time.timeScale = 0;

        // In the tutorial, pausing leaves player movement as it is.
        if (!isTut)
        {
            managerSO.SetPlayerMovementState(false, true);
        }

        managerSO.SetTrailActive(false);
        managerSO.SetDrawableState(false);
        managerSO.SetTimerSFX(false);

        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("isPaused", 1);
    }

    public void CallUnpause()
    {
        isMenuActive = false;

        pauseButton.gameObject.SetActive(true);
        continueButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        darknessUI.gameObject.SetActive(false);

        Time.timeScale = 1;

        // Movement stays off if the player is in the middle of drawing.
        if (!managerSO.IsDrawing)
        {
            managerSO.SetPlayerMovementState(true, true);
        }
        managerSO.SetTrailActive(true);

        managerSO.Cursor.ResetDropdownCall();
        managerSO.SetDrawableState(true);

        //if timer and is calling coroutine,
        if (managerSO.GameTimer != null && managerSO.GameTimer.IsCallingTickEvent)
        {
            managerSO.SetTimerSFX(true);
        }

        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("isPaused", 0);
    }
 
    public void GoToMainMenu()
    {
        isMenuActive = false;
        SceneManager.LoadScene("Main Menu");
        // Time.timeScale is global and survives scene loads, so it is reset here.
        Time.timeScale = 1;
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("isPaused", 0);
    }

    public IEnumerator DelayedButtonActivation() //Just To Stop Weird UI Behavoir
    {
        // This waits in scaled time, so it does not finish while the game is paused.
        yield return new WaitForSeconds(3);
        pauseButton.gameObject.SetActive(true);
    }

}
