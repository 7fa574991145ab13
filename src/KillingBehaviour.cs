/*
 * Opens the death screen the first time its animator state finishes; the killed flag limits this
 * to one call per instance.
 */
using UnityEngine;

public class KillingBehaviour : StateMachineBehaviour
{
    bool killed;
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= 1.0f && !killed)
        {
            GameManager.instance.OpenDeathScreen();
            killed = true;
        }
    }
}
