/*
 * Keeps its GameObject alive across scene loads once Start has run.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
