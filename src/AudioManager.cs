/*
 * Finds a clip by exact name with a linear search and gives null when no clip matches.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    AudioClip[] clips;

    public AudioClip GetAudioClip(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
                return clip;
        }
        return null;
    }
}
