/*
 * Clicking this object's 2D collider asks the manager to fire the cursor's orange particles.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider2D))]
public class OrangeParticleClick : MonoBehaviour
{
    [SerializeField]
    private GameplayManagerSO managerSO;


    public void OnMouseDown()
    {
        managerSO.CallOrangeParticles();
    }

    public void Debuging()
    {

    }
}
