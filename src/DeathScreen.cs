/*
 * Freezes the game on death and shows a death UI, then undoes it. Activate hides the player and
 * its camera, turns on a UI camera at the player camera's position, sets the time scale to 0, and
 * plays the open animation and sound. Deactivate reverses each of those steps and restores normal
 * time. The activated flag records which of the two states is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathScreen : MonoBehaviour
{
    [SerializeField]
    public GameObject uiCamera;

    [SerializeField]
    Text title;

    [SerializeField]
    GameObject ui;

    [SerializeField]
    Visuals visuals;

    Animator anim;

    AudioSource audioSource;

    public bool activated;

    Vector3 photoPosition;

    void Start()
    {
        // Activate relies on these cached components, so it must not run before Start.
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    public void setText(string t, string s)
    {
        title.text = t;
    }

    public void Activate()
    {
        visuals.gameObject.SetActive(true);
        ui.SetActive(true);
        
        uiCamera.SetActive(true);
        uiCamera.transform.position = GameManager.instance.Player.cam.transform.position;
        GameManager.instance.Player.cam.gameObject.SetActive(false);
        GameManager.instance.Player.gameObject.SetActive(false);
        Time.timeScale = 0;
        anim.SetTrigger("open");
        audioSource.Play();

        activated = true;
    }

    public void Deactivate()
    {
        visuals.gameObject.SetActive(false);
        ui.SetActive(false);
        uiCamera.SetActive(false);     
        GameManager.instance.Player.cam.gameObject.SetActive(true);
        GameManager.instance.Player.gameObject.SetActive(true);
        AudioListener.pause = false;
        Time.timeScale = 1;
        anim.SetTrigger("close");

        activated = false;
    }
}
