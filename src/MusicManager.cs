/*
 * Fades music by easing the FMOD global parameter Music_FadeOut toward 0 when fading out or 1 when
 * fading in, and switches PC_Footsteps at the same time. Each public call stops any running fade
 * before starting a new one. Because each fade starts from the parameter's current value, a
 * reversed fade picks up wherever the interrupted one stopped. isMusicPlaying flips as soon as a
 * fade begins, so CallMusicToggle reverses a fade that is still running.
 */
using System.Collections;
using UnityEngine;
using FMODUnity;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Seconds for a full 0-to-1 fade; a partial fade is scaled by the distance still left.
    /// </summary>
    [SerializeField] float fadeInDur = 5;
    [SerializeField] float fadeOutDur = 5;
    
    bool isMusicPlaying = true;
    bool isChanging;

    public void CallMusicToggle()
    {
        // StopAllCoroutines ends every coroutine on this component, which here means only the
        // running fade.
        if (isChanging)
        {
            StopAllCoroutines();
        }

        if (isMusicPlaying)
        {
            StartCoroutine(MusicFadeOut(fadeOutDur));
        }else
        {
            StartCoroutine(MusicFadeIn(fadeInDur));
        }
    }

    public void CallMusicFadeIn()
    {
        if (isChanging)
        { 
            StopAllCoroutines(); 
        }

        StartCoroutine(MusicFadeIn(fadeInDur));
    }

    public void CallMusicFadeOut()
    {
        if (isChanging)
        {
            StopAllCoroutines();
        }

        StartCoroutine(MusicFadeOut(fadeOutDur));
    }

    IEnumerator MusicFadeOut(float _fadeDelay = 10f)
    {
        isMusicPlaying = false;
        isChanging = true;

        //Remove Player Footsteps
        RuntimeManager.StudioSystem.setParameterByName("PC_Footsteps", 1);

        //Get Music FadeOut Value
        RuntimeManager.StudioSystem.getParameterByName("Music_FadeOut", out float _startVal);

        //Calculate Delay
        float _timeToFadeOver = Mathf.Abs(_startVal)* _fadeDelay;
        float _timeElapsed = 0f;

        //Start Music Fade Out
        while(_timeElapsed < _timeToFadeOver)
        {
            // Example: a start value of 0.4 with fadeOutDur 5 gives 0.4 × 5 = 2 seconds; a start
            // value of 0 gives 0, so the loop is skipped with no division by zero.
            RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", Mathf.Lerp(_startVal, 0f, (_timeElapsed / _timeToFadeOver)));
            _timeElapsed += Time.deltaTime;

            yield return null;
        }

        //Set Exact Value
        RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", 0);

        isChanging = false;
    }

    IEnumerator MusicFadeIn(float _fadeDelay = 10f)
    {
        isMusicPlaying = true;
        isChanging = true;

        //Add Player Footsteps
        RuntimeManager.StudioSystem.setParameterByName("PC_Footsteps", 0);

        //Get Music Fade Out Value
        RuntimeManager.StudioSystem.getParameterByName("Music_FadeOut", out float _startVal);

        //Calculate Delay
        float _delay = (1 - _startVal) * _fadeDelay;  
        float _timeElapsed = 0f;

        //Start Music Fade In
        while (_timeElapsed < _delay)
        {
            // Example: a start value of 0.4 with fadeInDur 5 gives (1 − 0.4) × 5 = 3 seconds; a
            // start value of 1 skips the loop.
            RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", Mathf.Lerp(_startVal, 1f, (_timeElapsed/ _delay)));
            _timeElapsed += Time.deltaTime;

            yield return null;
        }

        //Set Exact Value
        RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", 1);

        isChanging = false;
    }
}
