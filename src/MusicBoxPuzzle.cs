/*
 * Moves this object along z toward the music box's z at 0.5 units per second while the music box's
 * source plays the clip named "musicbox".
 */
using UnityEngine;

public class MusicBoxPuzzle : MonoBehaviour
{
    private float speed = 0.5f;
    public GameObject musicBox;
    float lastZ;
    // Start is called before the first frame update
    void Start()
    {
        lastZ = transform.position.z;

    }

    // Update is called once per frame
    void Update()
    {
        if(musicBox.GetComponent<AudioSource>().clip.name == "musicbox" && musicBox.GetComponent<AudioSource>().isPlaying)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y, musicBox.transform.position.z ), speed * Time.deltaTime);

            // The sound only fires after z drops more than one unit below the last play; from
            // lastZ 10 it fires below 9, then below 8.
            if(transform.position.z < lastZ - 1)
            {
                GetComponent<AudioSource>().Play();
                lastZ = transform.position.z;
            }
        }
    }
}
