using UnityEngine;
using UnityEngine.SceneManagement;

public class Ending : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the player ends the level; this loads scene 2.
        if (other.CompareTag("Player"))
        {
            Cursor.visible = true;
            SceneManager.LoadScene(2);
        }
    }
}
