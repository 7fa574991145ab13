/*
 * Gives index-based access to an array of story GameObjects, so callers can switch each entry on
 * or off or read its state. They can do the same for the objects linked through its Story.
 */
using UnityEngine;

public class StoryMachine : MonoBehaviour
{
    public GameObject[] storyMachine;

    private void Start()
    {
        
    }

    public void SetStory(int id, bool state)
    {
        storyMachine[id].gameObject.SetActive(state);
    }

    public void SetObjectState(int id, bool state)
    {
        storyMachine[id].GetComponent<Story>().GetObjects().gameObject.SetActive(state);
    }

    public bool GetStoryState(int id)
    {
        return storyMachine[id].gameObject.activeInHierarchy;
    }

    public bool GetObjectState(int id)
    {
        return storyMachine[id].GetComponent<Story>().GetObjects().gameObject.activeInHierarchy;

    }

    public bool GetSoundState(int id)
    {
        Debug.Log("Sound id " + id);
        // Returns the BoxCollider's enabled flag when there is one, and otherwise whether the
        // entry is active in the hierarchy.
        return storyMachine[id].transform.GetComponent<BoxCollider>()?.enabled??storyMachine[id].gameObject.activeInHierarchy;
    }

    public int GetStoryLength()
	{
        return storyMachine.Length;
	}

}
