using UnityEngine;

/// <summary>
/// Drives the enemy's Animator: walking, its speed and the kill.
/// </summary>
public class CharacterAnimator
{
    private Animator animator;

    public CharacterAnimator(Animator animator)
    {
        this.animator = animator;
    }

    public void Walk(float speed)
    {
        animator.SetTrigger("walk");
        animator.speed = speed;
    }

    public void SetAnimationSpeed(float speed)
    {
        animator.speed = speed;
    }

    /// <summary>
    /// Swaps in the kill animations and plays them at their own pace, whatever the walk's speed.
    /// </summary>
    public void Kill(RuntimeAnimatorController controller, string trigger)
    {
        animator.runtimeAnimatorController = controller;
        animator.speed = 1;
        animator.SetTrigger(trigger);
    }
}
