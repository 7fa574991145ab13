/*
 * Holds the saved state: fixed-size story, object, sound and music flag arrays, collected keys,
 * rain, step sound and player position, serialized as XML by SaveManager.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

[DataContract]
public class SaveGame
{
    public bool[] StoryState = new bool[4];
    public bool[] ObjectState = new bool[4];
    public bool[] soundState = new bool[12];
    public bool[] musicState = new bool[1];
    public List<string> keyList = new List<string>();
    public bool rain;
    public string currentStepSound;
    public float posX, posY, posZ;

}
