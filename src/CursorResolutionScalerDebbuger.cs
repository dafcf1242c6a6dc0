using UnityEngine;

/// <summary>
/// Logs the monitor resolution every frame.
/// </summary>
public class CursorResolutionScalerDebbuger : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        Debug.Log(Screen.currentResolution);
    }
}
