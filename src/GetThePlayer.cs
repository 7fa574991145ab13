/*
 * On start, stops the game manager's music, destroys the player object and adds four new
 * AudioSources. Each PlayN then plays the clip of the same index at a fixed volume. Play0 uses the
 * inspector-assigned source, and Play1 to Play4 each have their own, so all five clips can sound
 * at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GetThePlayer : MonoBehaviour
{
    public GameObject camPos;
    [SerializeField]
    AudioSource source;

    [SerializeField]
    AudioClip[] clips;

    [SerializeField]
    AudioSource sourceB;

    [SerializeField]
    AudioSource sourceC;

    [SerializeField]
    AudioSource sourceD;

    [SerializeField]
    AudioSource sourceE;

    void Start()
    {
        // These replace any sources assigned in the inspector; clips needs at least five entries
        // for Play4.
        sourceB = transform.gameObject.AddComponent<AudioSource>();
        sourceC = transform.gameObject.AddComponent<AudioSource>();
        sourceD = transform.gameObject.AddComponent<AudioSource>();
        sourceE = transform.gameObject.AddComponent<AudioSource>();
        GameManager.instance.music.Stop();
        Destroy(GameManager.instance.Player.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play0()
    {
        source.clip = clips[0];
        source.volume = 0.25f;
        source.Play();
    }

    public void Play1()
    {
        sourceB.clip = clips[1];
        sourceB.volume = 0.2f;
        sourceB.Play();
    }

    public void Play2()
    {
        sourceC.clip = clips[2];
        sourceC.volume = 0.8f;
        sourceC.Play();
    }

    public void Play3()
    {
        sourceD.clip = clips[3];
        sourceD.volume = 0.5f;
        sourceD.Play();
    }

    public void Play4()
    {
        sourceE.clip = clips[4];
        sourceE.volume = 0.5f;
        sourceE.Play();
    }

}
