using UnityEngine;
using UnityEngine.UI;

public class SaveTrigger : MonoBehaviour {
    public bool keyRequired;
    public string key;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    private void OnTriggerEnter(Collider other) {

        if(other.CompareTag("Player")) {
            // With a key required, entering without it saves nothing; the player must leave and
            // re-enter once the key is held.
            if(keyRequired && !GameManager.instance.HasKey(key))
                return;

            GameManager.instance.Save();
        }
    }
}
