/*
 * Plays the enemy's tweened motions. The idle is a looping squash on Y, driven by a stretch tween
 * bound to the object and held in idleTween, and each action first skips that loop to its end.
 * Attack, frenzy and defence move along local Z (-2, -5 and +1.5), tilt the sprite, wait 0.3 s and
 * return to Z 0 with the opposite tilt. Asleep swaps in a slower squash and a tilt held for a
 * second, and dazed only stops the idle.
 */
using UnityEngine;
using Aya.Events;

public class EnemyAnimation : MonoBehaviour
{
    StretchTween stretchTween = StretchTween.LockZ();
    /// <summary>
    /// Each move spins the sprite by this amount and later by its negative.
    /// </summary>
    float spinAmount = 0.06f;

    public SpriteRenderer mainSprite;
    public ParticleSystem hurtVFX;

    TweenID idleTween;
    TweenID posTween;

    void Start()
    {
        stretchTween.BindTo(gameObject);
    }

    public void PlayIdle()
    {
        posTween.SkipToEnd();
        idleTween.SkipToEnd();

        // Running tweens are finished before Reset, so the new loop starts from the rest scale
        // rather than mid-squash.
        stretchTween.Reset();

        stretchTween.TweenByY(0.9f).setTime(0.2f).setEaseInOutSine().setTweenId(ref idleTween).setLoopPingPong(-1);
    }

    public void PlayAttack()
    {
        idleTween.SkipToEnd();

        SequenceTween sequenceTween = new SequenceTween();
        sequenceTween.AppendTween(transform.TweenLocalPosByZ(-2, 1f).setTime(0.4f).setEaseInCubic());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(spinAmount).setTime(0.1f));
        sequenceTween.AddTime(0.3f);
        // The return targets local Z 0, where EnemyNode slides each spawn, rather than moving by
        // an offset.
        sequenceTween.AppendTween(transform.TweenLocalPosZ(0, 1f).setTime(0.4f).setEaseOutCubic());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(-spinAmount).setTime(0.1f));
    }

    public void PlayFrenzyAttack()
    {
        idleTween.SkipToEnd();

        SequenceTween sequenceTween = new SequenceTween();
        sequenceTween.AppendTween(transform.TweenLocalPosByZ(-5, 1f).setTime(0.4f).setEaseInBack());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(spinAmount).setTime(0.1f));
        sequenceTween.AddTime(0.3f);
        sequenceTween.AppendTween(transform.TweenLocalPosZ(0, 1f).setTime(0.4f).setEaseOutCubic());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(-spinAmount).setTime(0.1f));
    }

    public void PlayAsleep()
    {
        idleTween.SkipToEnd();

        // The asleep squash uses 0.5 s against idle's 0.2 s, and it reuses idleTween so the next
        // action stops it.
        stretchTween.TweenByY(0.9f).setTime(0.5f).setTweenId(ref idleTween).setEaseInOutSine().setLoopPingPong(-1);

        SequenceTween sequenceTween = new SequenceTween();
        sequenceTween.AppendTween(mainSprite.transform.SpinZ(-0.25f).setTime(0.1f));
        sequenceTween.AddTime(1f);
        // The opposite quarter of the earlier -0.25 spin, after a one-second hold.
        sequenceTween.AppendTween(mainSprite.transform.SpinZ(0.25f).setTime(0.1f));
    }

    public void PlayDazed()
    {
        // Dazed only halts the idle loop and leaves the enemy still.
        idleTween.SkipToEnd();
    }

    public void PlayDefence()
    {
        idleTween.SkipToEnd();

        SequenceTween sequenceTween = new SequenceTween();
        sequenceTween.AppendTween(transform.TweenLocalPosByZ(1.5f, 1f).setTime(0.4f).setEaseInCubic());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(-spinAmount).setTime(0.3f));
        sequenceTween.AddTime(0.3f);
        sequenceTween.AppendTween(transform.TweenLocalPosZ(0, 1f).setTime(0.4f).setEaseOutCubic());
        sequenceTween.JoinTween(mainSprite.transform.SpinZ(spinAmount).setTime(0.3f));
    }

}
