/*
 * Loads the scene named by SceneName, either at once or after a delay, and registers itself with a
 * manager asset on Awake when one is assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneSwapper : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO managerSO;

    public string SceneName = "";
    
    void Awake()
    {
        if (managerSO != null)
        {
            managerSO.SetSceneSwapper(this, false);
        }
    }

    // delayed call to allow everything else to finish beforehand
    public void Level5DelayedCall(float _delay = 1f)
    {
        StartCoroutine(DelayedSceneChange(_delay));
    }

    IEnumerator DelayedSceneChange(float _delay = 1f)
    {
        // WaitForSeconds counts scaled game time, so a time scale of zero would stall the load.
        yield return new WaitForSeconds(_delay);
        LoadScene();
    }

    public void LoadScene()
    {
        SceneManager.LoadScene(SceneName);
    }
}
