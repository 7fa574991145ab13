using UnityEngine;

/// <summary>
/// The activator box before the camera: highlights the item inside it and knows whether the enemy
/// is in sight.
/// </summary>
public class PlayerArea : MonoBehaviour
{
    [SerializeField]
    Highlight highlight;

    Interactive target;
    bool enemyInside;

    private void OnTriggerEnter(Collider other)
    {
        Interactive interactive = other.GetComponent<Interactive>();
        if (interactive)
        {
            target = interactive;
            highlight.SetTarget(interactive);
        }

        if (other.GetComponent<EnemyController>())
            enemyInside = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (target && other.gameObject == target.gameObject)
            RemoveTarget();

        if (other.GetComponent<EnemyController>())
            enemyInside = false;
    }

    void RemoveTarget()
    {
        target = null;
        highlight.RemoveTarget();
    }

    public void Activate()
    {
        if (!target)
            return;

        // The highlight is parented to the item, so it lets go before the item is gone.
        Interactive taken = target;
        RemoveTarget();
        taken.Take();
    }

    public bool RotateObject(float x, float y)
    {
        if (!target)
            return false;

        target.Rotate(x, y);
        return true;
    }

    public bool EnemyinSight()
    {
        return enemyInside;
    }
}
