using UnityEngine;

public class Sphere : MonoBehaviour
{
    [SerializeField]private GameObject toFollow;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();   
    }

    // Update is called once per frame
    void Update()
    {
        // The Rigidbody is moved onto the target each frame, and a unit force toward it is added
        // as well.
        rb.MovePosition(toFollow.transform.position);
        rb.AddForce((toFollow.transform.position - transform.position).normalized, ForceMode.Force);
    }
}
