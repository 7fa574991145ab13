using UnityEngine;

/// <summary>
/// An item the player can look at, turn and take. Taking it hands over its key, if it has one.
/// </summary>
public class Interactive : MonoBehaviour
{
    [SerializeField]
    string key;
    [SerializeField]
    float rotationSpeed = 5f;

    public void Rotate(float x, float y)
    {
        transform.Rotate(new Vector3(y, -x, 0) * rotationSpeed);
    }

    public void Take()
    {
        if (!string.IsNullOrEmpty(key))
            GameManager.instance.Player.CollectKey(key);

        Destroy(gameObject);
    }
}
