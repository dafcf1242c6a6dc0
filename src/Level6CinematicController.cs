/*
 * Ends the level with a camera zoom and a darkening screen. CallSceneFade runs the zoom and the
 * exposure fade side by side. When the zoom ends it chains ScreenBlack, which waits again, drops
 * exposure to -10 and stops player movement. After sceneTransitionDuration it asks the manager to
 * load the next scene. With the default values the load is requested about 22 seconds after the
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

public class Level6CinematicController : MonoBehaviour
{
    [SerializeField] private Volume vfsVolume;

    [SerializeField] private GameplayManagerSO managerSO;
    /// <summary>
    /// Looked up through the manager on every access, so it follows whatever camera the manager
    /// holds at that moment.
    /// </summary>
    Camera cameraMain { get { return managerSO.CameraManager.MainCam; } }
    Camera cameraParalax { get { return managerSO.CameraManager.ParlaxCam; } }

    [SerializeField] private float ortho = 10;
    [SerializeField] private float fov = 35;
    [SerializeField] private float zoomDelay = 10;

    /// <summary>
    /// Not serialized; the length of ScreenFade, which runs alongside the zoom.
    /// </summary>
    private float screenFadeDelay = 10;
    [SerializeField] private float screenBlackDelay = 10;

    [SerializeField] private float sceneTransitionDuration = 2;

    public void CallSceneFade()
    {
        StartCoroutine(CameraZoom(ortho, fov, zoomDelay));
        StartCoroutine(ScreenFade());
    }
    private IEnumerator CameraZoom(float _newOrthoSize, float _newFOV, float _delay)
    {
        // Start values are captured once so every frame's lerp runs from the same origin. Example:
        // a size of 5 heading to 10 over 10 s reads 7.5 at 5 s.
        float _camSize = cameraMain.orthographicSize;
        float _camFOV = cameraParalax.fieldOfView;
        float _timeElapsed = 0;
        while (_timeElapsed < _delay)
        {
            cameraMain.orthographicSize = Mathf.Lerp(_camSize, _newOrthoSize, _timeElapsed / _delay);
            cameraParalax.fieldOfView = Mathf.Lerp(_camFOV, _newFOV, _timeElapsed / _delay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        cameraMain.orthographicSize = _newOrthoSize;
        cameraParalax.fieldOfView = _newFOV;

        StartCoroutine(ScreenBlack());
    }

    IEnumerator ScreenFade()
    {
        vfsVolume.profile.TryGet(out ColorAdjustments _colourAdjustment);

        float _timeElapsed = 0;
        // Starts from the current exposure, not from a fixed value.
        float _startVal = _colourAdjustment.postExposure.value;
        while (_timeElapsed < screenFadeDelay)
        {
            _colourAdjustment.postExposure.value = Mathf.Lerp(_startVal, -2.5f, _timeElapsed / screenFadeDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        _colourAdjustment.postExposure.value = -2.5f;
        Debug.Log("VFX done");
    }

    IEnumerator ScreenBlack()
    {
        yield return new WaitForSeconds(screenBlackDelay);
        // Fetched again here, because ScreenFade's local reference is not shared.
        vfsVolume.profile.TryGet(out ColorAdjustments _colourAdjustment);
        _colourAdjustment.postExposure.value = -10;
        managerSO.SetPlayerMovementState(false);
        yield return new WaitForSeconds(sceneTransitionDuration);

        managerSO.CallNextSceneLoad();
    }
}
