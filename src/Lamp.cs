using UnityEngine;

/// <summary>
/// Held before the camera: lags against the walking direction and the mouse's turn, and settles
/// back to its rest pose when the player stands still.
/// </summary>
public class Lamp : MonoBehaviour
{
    [SerializeField]
    float swayAmount = 0.02f;
    [SerializeField]
    float turnAmount = 5f;
    [SerializeField]
    float smoothing = 5f;

    Vector3 restPosition;
    Quaternion restRotation;

    void Start()
    {
        restPosition = transform.localPosition;
        restRotation = transform.localRotation;
    }

    public void UpdateLamp(Vector3 walkingDirection, float walkingSpeed)
    {
        Vector3 localDirection = Quaternion.Inverse(transform.parent.rotation) * walkingDirection;
        Vector3 target = restPosition - localDirection * walkingSpeed * swayAmount;
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, smoothing * Time.deltaTime);
    }

    public void UpdateMouseMovement(float mouseX)
    {
        Quaternion target = restRotation * Quaternion.Euler(0, -mouseX * turnAmount, 0);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, target, smoothing * Time.deltaTime);
    }
}
