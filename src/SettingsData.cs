/*
 * Serializable gamma and volume settings; the three volumes start at 1.
 */
using UnityEngine;

[System.Serializable]
public class SettingsData
{
    public float gammaValue;

    // Default to full volume
    public float masterVolume = 1f;
    public float musicVolume = 1f;
    public float sfxVolume = 1f;
}
