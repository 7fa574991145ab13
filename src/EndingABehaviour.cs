/*
 * Loads scene index 2 once its animator state has played through once, when normalized time
 * reaches 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingABehaviour : StateMachineBehaviour
{
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= 1.0f)
        {
            SceneManager.LoadScene(2);
        }
    }

}
