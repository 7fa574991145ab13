/*
 * Plays clips from one array on two sources. Setting the play flag makes Update play the chosen
 * clip index on the main source, restarting it if it is already playing. The PlayN methods play
 * fixed indices at full volume, 2D and normal pitch. Only Play2 uses the second source, so its
 * clip can sound over the others; Stop silences both.
 */
using UnityEngine;

public class SoundAnimation : MonoBehaviour
{
   [SerializeField]
   private AudioClip[] audioClips;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioSource audioSourceB;

    [SerializeField]
    private int audioClipNumber;

    [SerializeField]
    bool play;

    private void Start()
    {
        // Start replaces any inspector-assigned sources: the main one with this object's
        // AudioSource, the second with a newly added one.
        audioSource = GetComponent<AudioSource>();
        audioSourceB = gameObject.AddComponent<AudioSource>();
    }

    private void Update()
    {
        if (play == true)
        {
            audioSource.clip = audioClips[audioClipNumber];
            if (audioSource.isPlaying == true)
            {
                audioSource.Stop();
                audioSource.Play();
                
            }
            else
            {
                audioSource.Play();           
            }
            // Clearing the flag makes each setting of play give one playback rather than one per
            // frame.
            play = false;
        }
    }

    public void Play0()
    {
        audioSource.volume = 1;
        audioSource.spatialBlend = 0;
        audioSource.pitch = 1;
        audioSource.clip = audioClips[0];
        audioSource.Play();
    }

    public void Play1()
    {
        audioSource.volume = 1;
        audioSource.spatialBlend = 0;
        audioSource.pitch = 1;
        audioSource.clip = audioClips[1];
        audioSource.Play();
    }

    public void Play2()
    {
        audioSourceB.volume = 1;
        audioSourceB.spatialBlend = 0;
        audioSourceB.pitch = 1;
        audioSourceB.clip = audioClips[2];
        audioSourceB.Play();
    }

    public void PlayBreak()
    {
        audioSource.volume = 1;
        audioSource.spatialBlend = 0;
        audioSource.pitch = 1;
        audioSource.clip = audioClips[3];
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
        audioSourceB.Stop();
    }
}
