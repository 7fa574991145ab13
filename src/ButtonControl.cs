/*
 * Menu button handlers. Start frees and shows the cursor, and each handler loads a scene by build
 * index; starting from the main menu first deletes the save file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class ButtonControl : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
    public void Start_Game()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            File.Delete(Application.persistentDataPath + "/SaveData.dat");
        }
        // Restores normal time, which the death screen sets to 0.
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
        Cursor.visible = false;
    }
    public void Load_Menu()
    {
        SceneManager.LoadScene(0);
        Cursor.visible = true;
    }
    public void Quit()
    {
        Application.Quit();
    }

}
