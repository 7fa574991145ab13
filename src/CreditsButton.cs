/*
 * Loads build-index 2 when its public handler is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsButton : MonoBehaviour
{
    public void ToCredits()
    {
        SceneManager.LoadScene(2);
    }
}
