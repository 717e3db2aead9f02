using UnityEngine;

/// <summary>
/// Explore mode's stick mover on the pet: CatMoveController's walk, on while exploring.
/// </summary>
public class PlayerMoveController : CatMoveController
{
    public ItemAction itemAction;

    /// <summary>
    /// The exit step before the mover is disabled: the pet stops where it is.
    /// </summary>
    public void ChickDrive()
    {
        Animator playerAnimator = GetComponent<Animator>();
        playerAnimator.SetFloat("MoveSpeed", 0.0f);
        playerAnimator.SetBool("MoveBack", false);
    }
}
