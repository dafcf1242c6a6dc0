/*
 * Fires the "HighlightTxt" animation trigger after flashDelay seconds, then pauses its timer until
 * CallAnimationOver restarts it.
 */
using UnityEngine;

public class WorkHint : MonoBehaviour
{
    [SerializeField]
    private float flashDelay = 7.0f;
    [SerializeField]
    private Animator anim;
    private bool checkTime = true;

    [SerializeField]
    private bool isLvlOne;

    private float timeSinceFlash = 0;

    private void Update()
    {
        //Force To Call Current Flash IN Level 1, As Paint Line Spawns After Almsot 5 secs
        if (isLvlOne)
        {
            // Starting at 6 seconds means the default 7-second delay fires after about one second.
            timeSinceFlash = 6f;
            isLvlOne = false;
        }

        if (!checkTime)
            return;

        timeSinceFlash += Time.deltaTime;

        if(timeSinceFlash >= flashDelay)
        {
            timeSinceFlash = 0;
            checkTime = false;
            anim.SetTrigger("HighlightTxt");
        }
    }

    public void CallAnimationOver()
    {
        checkTime = true;
    }
}
