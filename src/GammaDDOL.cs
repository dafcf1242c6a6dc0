/*
 * Keeps one persistent post-processing volume. The first instance survives scene loads and is
 * reachable statically, later copies destroy themselves, and SetVolumeIntensity sets its colour
 * filter.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class GammaDDOL : MonoBehaviour
{
    private static GammaDDOL gammaOBJ;
    private ColorAdjustments colourAdj;

    public static GammaDDOL GammaBehavoir {  get { return gammaOBJ; } }

    private void Awake()
    {
        if(gammaOBJ == null)
        {
            DontDestroyOnLoad(this.gameObject);
            gammaOBJ = this;
            GetComponent<UnityEngine.Rendering.Volume>().profile.TryGet<ColorAdjustments>(out colourAdj);
        }

        else
        {
            Destroy(this.gameObject);
        }
    }

    public void SetVolumeIntensity(float _intensity)
    {
        // The filter grows exponentially with intensity, the same on all three channels: 0 gives
        // 1, 1 gives 2, and -1 gives 0.5.
        float value = Mathf.Pow(2, _intensity);
        colourAdj.colorFilter.value = new Color(value, value, value);
    }
}
