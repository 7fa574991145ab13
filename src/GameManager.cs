/*
 * Holds the level's shared references and the collected keys, and other scripts reach it through
 * the static instance set in Awake. Awake creates a SaveManager, and when a save loads, LoadGame
 * moves the player and restores the step sound and keys. It then replays each story, sound trigger
 * and music trigger state by index, so the saved arrays must have an entry for every machine
 * entry. Save and OpenDeathScreen pass straight through to the SaveManager and the death screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's manager that the other scripts reach through instance. It puts a save back in
/// Awake, before any Start reads it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public PlayerController Player;
    public AudioManager audioManager;
    public string currentStepSound = "stepDirt";
    public AudioSource music;
    public List<string> keyList = new List<string>();
    public StoryMachine storyMachine;
    public StoryMachine soundTriggers;
    public StoryMachine musicTriggers;
    public GameObject rain;
    [SerializeField]
    DeathScreen deathScreen;

    private SaveManager saveManager;

    void Awake()
    {
        instance = this;
        saveManager = new SaveManager(this);
        if (saveManager.LoadSavegame())
        {
            LoadGame(saveManager.savegame);
        }
    }

    void LoadGame(SaveGame save)
    {
        Player.transform.position = new Vector3(save.posX, save.posY, save.posZ);
        currentStepSound = save.currentStepSound;
        keyList.AddRange(save.keyList);

        // The loop count comes from the machine, and it reads the saved StoryState and ObjectState
        // arrays at the same index.
        for (int i = 0; i < storyMachine.GetStoryLength(); i++)
        {
            storyMachine.SetStory(i, save.StoryState[i]);
            storyMachine.SetObjectState(i, save.ObjectState[i]);
        }

        SetSoundStates(soundTriggers, save.soundState);
        SetSoundStates(musicTriggers, save.musicState);

        // The rain's saved state is applied only when a rain object is assigned.
        if (rain)
        {
            rain.SetActive(save.rain);
        }
    }

    // The reverse of StoryMachine.GetSoundState: a BoxCollider's enabled flag, else the object.
    void SetSoundStates(StoryMachine triggers, bool[] states)
    {
        // A machine that is not assigned leaves its saved states unapplied.
        if (!triggers)
            return;

        for (int i = 0; i < triggers.GetStoryLength(); i++)
        {
            BoxCollider box = triggers.storyMachine[i].GetComponent<BoxCollider>();
            if (box)
                box.enabled = states[i];
            else
                triggers.storyMachine[i].SetActive(states[i]);
        }
    }

    public bool HasKey(string key)
    {
        return keyList.Contains(key);
    }

    public void Save()
    {
        saveManager.Save();
    }

    public void OpenDeathScreen()
    {
        deathScreen.Activate();
    }
}
