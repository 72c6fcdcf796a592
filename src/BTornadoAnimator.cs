/*
 * Runs a tornado super-move animation in three stages. Start plays the active girl's Start clip
 * and sounds, and near its end flies in the other unlocked girls. When that clip completes, loop
 * clips for every unlocked girl and the tornado take over, and waitForLoopAndTween sweeps the
 * tornado past the enemy four times with hits. Finally the tornado drops below the player, End
 * clips play, and the fly-ins return to their saved position. Clip names are the girl's name plus
 * Start, Loop or End.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class BTornadoAnimator : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteAnimator blossomAnimation;

    [SerializeField]
    private tk2dSpriteAnimator bubblesAnimation;

    [SerializeField]
    private tk2dSpriteAnimator buttercupAnimation;

    [SerializeField]
    private tk2dSpriteAnimator effectLinesAnimation;

    [SerializeField]
    private tk2dSpriteAnimator tornadoAnimation;

    [SerializeField]
    private tk2dSpriteAnimator tornado70PercentOpaque;

    [SerializeField]
    private GameObject blossomFlyIn;

    [SerializeField]
    private GameObject bubblesFlyIn;

    [SerializeField]
    private GameObject buttercupFlyIn;

    [SerializeField]
    private AudioClip tornadoActivateSound;

    [SerializeField]
    private AudioClip tornadoWhirlSound;

    /// <summary>
    /// Animator and name of the girl chosen in Start; later stages reuse them for the End clip and
    /// for timing.
    /// </summary>
    private tk2dSpriteAnimator activeGirlAnimation;

    private string activeGirlName;

    private Vector3 flyInParentStartPos;

    private IEnumerator Start()
    {
        switch (PlayerManager.GetActiveGirl())
        {
            case PPG.Blossom:
                blossomAnimation.gameObject.SetActive(true);
                activeGirlAnimation = blossomAnimation;
                activeGirlName = "Blossom";
                break;
            case PPG.Bubbles:
                bubblesAnimation.gameObject.SetActive(true);
                activeGirlAnimation = bubblesAnimation;
                activeGirlName = "Bubbles";
                break;
            case PPG.Buttercup:
                buttercupAnimation.gameObject.SetActive(true);
                activeGirlAnimation = buttercupAnimation;
                activeGirlName = "Buttercup";
                break;
            default:
                // Only the three girls are handled; any other value stops the sequence here.
                throw new System.ArgumentOutOfRangeException(PlayerManager.GetActiveGirl() + " in Start of BTornadoAnimator was not an expected value!!");
        }

        activeGirlAnimation.Play(activeGirlName + "Start");
        // Assigned rather than added, so it is the only completion handler; the End stage later
        // replaces it.
        activeGirlAnimation.AnimationCompleted = onGirlStartAnimComplete;
        BAudioManager.Instance.CreateAndPlayAudio(tornadoActivateSound, false, 1f, 1f, false, null, AudioType.Sfx, 0d);
        BAudioManager.Instance.CreateAndPlayAudio(tornadoWhirlSound, false, 1f, 1f, false, null, AudioType.Sfx, 0d);
        // Waits 80% of the Start clip, then the fly-in move below takes the remaining 20%, so the
        // fly-ins arrive as the clip ends. A 1 s clip gives a 0.8 s wait, then a 0.2 s move.
        yield return new WaitForSeconds(activeGirlAnimation.GetTimeForClip(activeGirlName + "Start") * 0.8f);
        setUnlockedGirlsActiveForFlyInOut(true);

        // Saved so the exit tween can return the fly-ins to this position.
        flyInParentStartPos = bubblesFlyIn.transform.parent.localPosition;
        bubblesFlyIn.transform.parent.DOLocalMove(Vector3.zero, activeGirlAnimation.GetTimeForClip(activeGirlName + "Start") * 0.2f).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// True shows fly-ins only for unlocked girls other than the active one; false hides all three.
    /// </summary>
    private void setUnlockedGirlsActiveForFlyInOut(bool _active)
    {
        if (_active)
        {
            if (PlayerManager.IsGirlUnlocked(PPG.Blossom) && PlayerManager.GetActiveGirl() != PPG.Blossom)
            {
                blossomFlyIn.SetActive(true);
            }
            if (PlayerManager.IsGirlUnlocked(PPG.Bubbles) && PlayerManager.GetActiveGirl() != PPG.Bubbles)
            {
                bubblesFlyIn.SetActive(true);
            }
            if (PlayerManager.IsGirlUnlocked(PPG.Buttercup) && PlayerManager.GetActiveGirl() != PPG.Buttercup)
            {
                buttercupFlyIn.SetActive(true);
            }
        }
        else
        {
            blossomFlyIn.SetActive(false);
            bubblesFlyIn.SetActive(false);
            buttercupFlyIn.SetActive(false);
        }
    }

    /// <summary>
    /// Every unlocked girl gets her loop clip here, the active one included.
    /// </summary>
    private void onGirlStartAnimComplete(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
    {
        if (PlayerManager.IsGirlUnlocked(PPG.Blossom))
        {
            blossomAnimation.gameObject.SetActive(true);
            blossomAnimation.Play("BlossomLoop");
        }
        if (PlayerManager.IsGirlUnlocked(PPG.Bubbles))
        {
            bubblesAnimation.gameObject.SetActive(true);
            bubblesAnimation.Play("BubblesLoop");
        }
        if (PlayerManager.IsGirlUnlocked(PPG.Buttercup))
        {
            buttercupAnimation.gameObject.SetActive(true);
            buttercupAnimation.Play("ButtercupLoop");
        }
        setUnlockedGirlsActiveForFlyInOut(false);
        effectLinesAnimation.gameObject.SetActive(false);
        tornadoAnimation.gameObject.SetActive(true);
        tornado70PercentOpaque.gameObject.SetActive(true);

        StartCoroutine(waitForLoopAndTween());
    }

    private void onGirlEndAnimComplete(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
    {
        activeGirlAnimation.gameObject.SetActive(false);
    }

    private void onTornadoEndAnimComplete(tk2dSpriteAnimator _anim, tk2dSpriteAnimationClip _clip)
    {
        tornadoAnimation.gameObject.SetActive(false);
        tornado70PercentOpaque.gameObject.SetActive(false);
    }

    private IEnumerator waitForLoopAndTween()
    {
        // prevLoc is flipped before use, so the first sweep targets the right side and later
        // sweeps alternate sides. Each direction is also turned by a random angle of up to 20
        // degrees about the z axis.
        Vector3 prevLoc = Vector3.left;
        for (int i = 0; i < 4; i++)
        {
            prevLoc *= -1;
            prevLoc = Quaternion.AngleAxis(UnityEngine.Random.Range(-20f, 20f), Vector3.forward) * prevLoc;
            // The target is SpawnDistance along that direction from the enemy lead, lowered by
            // 100. Each move takes 0.6 s, and the hit fires when it ends.
            Vector3 target = prevLoc * DesignValues.NormalSuperMove.SpawnDistance.floatValue + BattleManager.EnemyPartyLead.transform.position + new Vector3(0f, -100f, 0f);
            tornadoAnimation.transform.parent.DOLocalMove(target, 0.6f).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(0.6f);
            // The effect lands at a random offset from the enemy lead: x from -100 to 99 and y
            // from 50 to 199, since integer Random.Range excludes its maximum.
            BEffectsPool.CreateSuperHitEffectAtPos(BattleManager.EnemyPartyLead.transform.position + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(50, 200)));
            BattleManager.EnemyPartyLead.DoFakeTakeHitForSuper();
        }
        tornadoAnimation.transform.parent.DOMove(BattleManager.PlayerPartyLead.transform.position + new Vector3(0f, -400f), 0.6f).SetEase(Ease.InOutQuad);
        yield return new WaitForSeconds(0.6f);
        blossomAnimation.gameObject.SetActive(false);
        buttercupAnimation.gameObject.SetActive(false);
        bubblesAnimation.gameObject.SetActive(false);
        activeGirlAnimation.gameObject.SetActive(true);
        activeGirlAnimation.Play(activeGirlName + "End");
        // Replacing the handler keeps onGirlStartAnimComplete from running again when the End clip
        // finishes.
        activeGirlAnimation.AnimationCompleted = onGirlEndAnimComplete;
        tornadoAnimation.Play("TornadoEnd");
        tornado70PercentOpaque.Play("TornadoEnd");
        tornadoAnimation.AnimationCompleted = onTornadoEndAnimComplete;

        // Flipping x mirrors the fly-ins for the exit; the scale goes back to one once they are
        // hidden.
        bubblesFlyIn.transform.parent.localScale = new Vector3(-1f, 1f, 1f);
        setUnlockedGirlsActiveForFlyInOut(true);
        // The exit lasts 20% of the Start clip's length, the same as the fly-in.
        bubblesFlyIn.transform.parent.DOLocalMove(flyInParentStartPos, activeGirlAnimation.GetTimeForClip(activeGirlName + "Start") * 0.2f).SetEase(Ease.OutQuad).OnComplete(delegate
        {
            setUnlockedGirlsActiveForFlyInOut(false);
            bubblesFlyIn.transform.parent.localScale = Vector3.one;
        });
    }
}
