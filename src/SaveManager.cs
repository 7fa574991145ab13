/*
 * Saves and loads the game as an XML file named SaveData.dat in Application.persistentDataPath.
 * The constructor captures the story machines, rain object and key list from the given
 * GameManager. Save copies the player position, the story, object, sound and music flags, the
 * keys, the rain state and the step sound into savegame, then writes it. LoadSavegame reads the
 * file back into savegame, and Load reloads the active scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveManager
{

    private StoryMachine storyMachine;
    private StoryMachine soundTriggers;
    private StoryMachine musicTriggers;
    private GameObject rain;
    public SaveGame savegame;
    public List<string> keyList;
    public string stepSound;
    public SaveManager(GameManager gameManager)
    {
        Debug.Log("START SAVE MANAGER");
        savegame = new SaveGame();
        storyMachine = gameManager.storyMachine;
        soundTriggers = gameManager.soundTriggers;
        musicTriggers = gameManager.musicTriggers;
        rain = gameManager.rain;
        keyList = gameManager.keyList;
        Debug.Log("KEY COUNT " + savegame.keyList.Count);
    }



    public void Save()
    {

        savegame.posX = GameManager.instance.Player.transform.position.x;
        savegame.posY = GameManager.instance.Player.transform.position.y;
        savegame.posZ = GameManager.instance.Player.transform.position.z;


        for (int i = 0; i < storyMachine.GetStoryLength(); i++)
        {
            savegame.StoryState[i] = storyMachine.GetStoryState(i);
            savegame.ObjectState[i] = storyMachine.GetObjectState(i);
        }

        // The sound and music machines are optional; their flags are only saved when they are
        // assigned.
        if(soundTriggers)
        {
            for (int i = 0; i < soundTriggers.GetStoryLength(); i++)
            {
                savegame.soundState[i] = soundTriggers.GetSoundState(i);
            }

        }

        if(musicTriggers)
        {
            for (int i = 0; i < musicTriggers.GetStoryLength(); i++)
            {
                savegame.musicState[i] = musicTriggers.GetSoundState(i);
            }
        }

        // Keys are added only when they are not already present, so repeated saves into the same
        // savegame do not duplicate them.
        foreach(string key in keyList)
        {
            if(!savegame.keyList.Contains(key))
            {
                savegame.keyList.Add(key);
            }

            Debug.Log("add key " + key);
        }
       


        if(rain)
        {
            savegame.rain = rain.gameObject.activeInHierarchy;
        }

        savegame.currentStepSound = GameManager.instance.Player.GetCurrentStepSound();

        XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));
        // FileMode.Create replaces any existing save file.
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/SaveData.dat", FileMode.Create);
        serializer.Serialize(fileStream, savegame);
        fileStream.Close();
    }

    public void Load()
    {

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

    public bool LoadSavegame()
    {
        // Returns false and leaves savegame unchanged when no save file exists.
        if (!File.Exists(Application.persistentDataPath + "/SaveData.dat"))
        {
            Debug.Log("NOT EXISTING");
            return false;
        }

        XmlSerializer deserializer = new XmlSerializer(typeof(SaveGame));
        FileStream fStream = new FileStream(Application.persistentDataPath + "/SaveData.dat", FileMode.Open);
        savegame = deserializer.Deserialize(fStream) as SaveGame;
        fStream.Close();

        return true;
    }
}
