using UnityEngine;

public class SoundDeactivator : MonoBehaviour
{
    public AudioSource soundSource;
    public GameObject toDeactivate;
    bool activated;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(activated)
		{ 
            // Drops 0.005 per frame, so a full-volume source falls silent after about 200 frames,
            // depending on frame rate.
            soundSource.volume -= 0.005f;
            if(soundSource.volume <= 0)
			{
                // The volume never reaches 0 while activated stays set, so deactivation repeats
                // each frame until this object is disabled.
                toDeactivate.SetActive(false);
			}
		}
    }

	private void OnTriggerEnter(Collider other)
	{
		if(other.transform.CompareTag("Player"))
		{
            activated = true;
		}
	}
}
