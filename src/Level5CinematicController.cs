/*
 * Drives a post-processing cinematic. AnimateVFX fades the volume weight up to 0.7, sets a global
 * FMOD parameter and starts three loops that swing lens distortion, focal length and vignette. In
 * each loop the Up coroutine starts its Down and the Down starts its Up, so they run until the
 * object is disabled or destroyed. CallFadeOut lowers the weight back to zero on its own, separate
 * from the loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using FMODUnity;

public class Level5CinematicController : MonoBehaviour
{
    [Header("VFX Volume")]
    [SerializeField] private Volume vfxVolume;
    /// <summary>
    /// The profile must hold all three overrides, since TryGet leaves a missing one null and the
    /// coroutines read it.
    /// </summary>
    private VolumeProfile profile;
    private LensDistortion lensDistortion;
    private DepthOfField depthField;
    private Vignette vignette;

    [Header("Values")]
    [SerializeField] private float systemFadeIn = 1;
    [SerializeField] private float systemFadeOut = 2;

    [SerializeField] private float lensDelay = 2;
    /// <summary>
    /// x is where each Up pass starts and y where it ends; the Down pass runs the reverse.
    /// </summary>
    [SerializeField] private Vector2 lensDistorMinMax = new Vector2(-0.8f, -0.3f);

    [SerializeField] private float dofDelay = 2;
    /// <summary>
    /// Example: going from 220 to 110 over a dofDelay of 2, focal length reads 165 one second into
    /// DepthFieldUp.
    /// </summary>
    [SerializeField] private Vector2 dofMinMax = new Vector2(220, 110f);

    [SerializeField] private float vignetteDelay = 2;
    [SerializeField] private Vector2 vignetteMinMax = new Vector2(0.8f, 0.7f);

    private void Awake()
    {
        profile = vfxVolume.profile;
        profile.TryGet(out lensDistortion);
        profile.TryGet(out depthField);
        profile.TryGet(out vignette);
    }
    public void AnimateVFX()
    {
        StartCoroutine(FadeVFXIn());
        StartCoroutine(LensDistortUp());
        StartCoroutine(DepthFieldUp());
        StartCoroutine(VignetteUp());

        // Set as the animation starts, not after the fades finish.
        RuntimeManager.StudioSystem.setParameterByName("Work_Completed", 1);
    }

    private IEnumerator FadeVFXIn()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < systemFadeIn)
        {
            // With systemFadeIn at 1, half a second in gives a weight of 0.35.
            vfxVolume.weight = Mathf.Lerp(0, 0.7f, _timeElapsed / systemFadeIn);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        // The loop exits before the ratio reaches 1, so this snaps to the exact end value; with
        // systemFadeIn at 0 the loop is skipped and the weight jumps straight to 0.7.
        vfxVolume.weight = 0.7f;
    }
    public void CallFadeOut()
    {
        // This does not stop the oscillation coroutines; they keep running at weight 0, where the
        // volume has no visible effect.
        StartCoroutine(FadeVFXOut());
    }
    private IEnumerator FadeVFXOut()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < systemFadeOut)
        {
            vfxVolume.weight = Mathf.Lerp(0.7f, 0, _timeElapsed / systemFadeOut);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        vfxVolume.weight = 0;
    }

    private IEnumerator LensDistortUp()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < lensDelay)
        {
            lensDistortion.intensity.value = Mathf.Lerp(lensDistorMinMax.x, lensDistorMinMax.y, _timeElapsed / lensDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        // Hands off to the reverse pass; with LensDistortDown this loops on, one full cycle taking
        // twice lensDelay.
        StartCoroutine(LensDistortDown());
    }
    private IEnumerator LensDistortDown()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < lensDelay)
        {
            lensDistortion.intensity.value = Mathf.Lerp(lensDistorMinMax.y, lensDistorMinMax.x, _timeElapsed / lensDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(LensDistortUp());
    }

    private IEnumerator DepthFieldUp()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < dofDelay)
        {
            depthField.focalLength.value = Mathf.Lerp(dofMinMax.x, dofMinMax.y, _timeElapsed / dofDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(DepthFieldDown());
    }
    private IEnumerator DepthFieldDown()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < dofDelay)
        {
            depthField.focalLength.value = Mathf.Lerp(dofMinMax.y, dofMinMax.x, _timeElapsed / dofDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(DepthFieldUp());
    }

    private IEnumerator VignetteUp()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < vignetteDelay)
        {
            vignette.intensity.value = Mathf.Lerp(vignetteMinMax.x, vignetteMinMax.y, _timeElapsed / vignetteDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(VignetteDown());
    }
    private IEnumerator VignetteDown()
    {
        float _timeElapsed = 0;
        while (_timeElapsed < vignetteDelay)
        {
            vignette.intensity.value = Mathf.Lerp(vignetteMinMax.y, vignetteMinMax.x, _timeElapsed / vignetteDelay);
            _timeElapsed += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(VignetteUp());
    }
}
