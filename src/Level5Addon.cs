/*
 * Sends level 5's work progress to the FMOD global parameter Work_Progress every frame. When
 * chunkSO raises percentageUpdate, it sets progress to 100, sets Work_Completed to 2 and loads the
 * next scene.
 */
using UnityEngine;
using FMODUnity;

public class Level5Addon : MonoBehaviour
{
    [SerializeField]
    private ImageChunkSO chunkSO;
    [SerializeField]
    private GameplayManagerSO managerSO;

    private void Awake()
    {
        RuntimeManager.StudioSystem.setParameterByName("Work_Progress", 0f);
    }


    private void OnEnable()
    {
        chunkSO.percentageUpdate += UpdateAudioWorkPercentage;
    }

    private void OnDisable()
    {
        chunkSO.percentageUpdate -= UpdateAudioWorkPercentage;
    }

    void Update()
    {
        // Sends the x component divided by 100, so a reading of 50 becomes 0.5.
        RuntimeManager.StudioSystem.setParameterByName("Work_Progress", chunkSO.CallHeavyPercentageCalcuelationLvl5().x / 100);
    }

    private void UpdateAudioWorkPercentage(bool _colour,float _percentage)
    {
        RuntimeManager.StudioSystem.setParameterByName("Work_Progress", 100f);
        RuntimeManager.StudioSystem.setParameterByName("Work_Completed", 2f);
        managerSO.CallNextSceneLoad();
    }
}
