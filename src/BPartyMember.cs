using UnityEngine;

public class BPartyMember : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteAnimator animator;

    /// <summary>
    /// Plays the hit reaction for a super move's show, leaving health as it is.
    /// </summary>
    public void DoFakeTakeHitForSuper()
    {
        animator.Play("Hit");
    }
}
