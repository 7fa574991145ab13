/*
 * Plays the attached AudioSource once, on the first frame that layer 0 of the Animator is in the
 * state named "done".
 */
using UnityEngine;

public class OnAnimationEndSound : MonoBehaviour
{
    bool finished = false;

    private void Start()
    {
    }

    void Update()
    {
        if (finished == false)
        {   
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("done"))
            {
                GetComponent<AudioSource>().Play();
                finished = true;
            }
        }        
    }
}
