using UnityEngine;

public class Animal : MonoBehaviour
{
    [SerializeField]
    float speed;

    [SerializeField]
    float time;

    float startTime;
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Moves speed units a second, whatever the frame rate.
        transform.position += transform.forward * speed * Time.deltaTime;

        // Lives for time seconds after Start.
        if (Time.time > startTime + time)
        {
            Destroy(gameObject);
        }
    }
}
