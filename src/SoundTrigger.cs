/*
 * Plays the attached AudioSource when a collider tagged Player (Activator if onSight is set)
 * enters and nothing is playing; without repeat the box collider then turns off, so it fires once.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    [SerializeField]
    bool onSight;

    [SerializeField]
    bool repeat;

    bool activated;

    string target = "Player";

    private void OnTriggerEnter(Collider other)
    {
        if(onSight == true)
        {
            target = "Activator";
        }

        if(other.CompareTag(target) && !GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();

            GetComponent<BoxCollider>().enabled = repeat;
        }
    }
}
