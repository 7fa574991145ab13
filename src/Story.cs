/*
 * Runs once, when a collider with the chosen tag stays inside this trigger, and only if
 * GameManager holds the key when keyRequired is set. It then sets the linked objects active or
 * inactive from setTo and can call the player's ActivateFear. With onSight the checked tag is
 * Activator instead of Player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Story : MonoBehaviour
{
    [SerializeField]
    string story;
    string collisionObject = "Player";
    [SerializeField]
    string key;
    [SerializeField]
    GameObject objects;
    [SerializeField]
    bool setTo;
    [SerializeField]
    bool keyRequired;
    [SerializeField]
    bool onSight;
    bool activated;
    [SerializeField]
    bool toScare;

    private void OnEnable() {
        if(onSight)
            collisionObject = "Activator";


	}

    // Update is called once per frame
    void Update()
    {
        
    }

    public GameObject GetObjects()
    {
        return this.objects;
    }

    private void OnTriggerStay(Collider other) {
        // activated latches after the first success. A missing key leaves it false, so the check
        // repeats on each physics step while the collider stays inside.
        if(!activated && other.CompareTag(collisionObject)) {
            
            if(keyRequired) {
                if(GameManager.instance.HasKey(key)) {
                    if(toScare) 
                        GameManager.instance.Player.ActivateFear(1f);
                    activated = true;
                    objects.SetActive(setTo);
               }
            }
            else
            {
                if(toScare)
                    GameManager.instance.Player.ActivateFear(1f);
                activated = true;
                objects.SetActive(setTo);
            }
		}
	}
}
