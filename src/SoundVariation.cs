/*
 * Gives an AudioSource a new random pitch between minPitch and maxPitch every frame. When timer is
 * set, it notes the time the source is first seen playing. After `time` seconds it lowers the
 * volume by 0.01 per frame and disables itself at zero. At 60 fps, a fade from volume 1 takes
 * about 1.7 s.
 */
using UnityEngine;

public class SoundVariation : MonoBehaviour
{
    private AudioSource source;
    [SerializeField] private float minPitch;
    [SerializeField] private float maxPitch;
    [SerializeField] private bool timer;
    [SerializeField] private float time;

    private float timeStamp;
    private bool started;
    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        source.pitch = UnityEngine.Random.Range(minPitch, maxPitch);

        if(timer && source.isPlaying)
        {
            if(!started)
            {
                started = true;
                timeStamp = Time.time;
            }
            else if(started)
            {
                if (Time.time > timeStamp + time)
                {
                    source.volume -= 0.01f;
                }
                if(source.volume <= 0)
                {
                    this.enabled = false;
                }
            }
        }
    }
}
