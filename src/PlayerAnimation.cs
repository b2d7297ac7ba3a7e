/*
 * Plays the player's body animations with tweens: a looping squash for idle, a looping bob for
 * walking, and lunge sequences for attack (+2 z), defence (-1.5 z) and death. The lunges tilt the
 * sprite as the body moves. Each Play method first skips the running idle tween to its end.
 */
using Aya.Events;
using UnityEngine;

public class PlayerAnimation : MonoListener
{
	public SpriteRenderer mainSprite;

	StretchTween stretchTween = StretchTween.LockZ();

	public ParticleSystem hurtVFX;

	/// <summary>
	/// 6 * 0.6 / 60 = 0.06, the amount passed to SpinZ for a lunge tilt.
	/// </summary>
	float spinAmount = 6 * 0.6f / 60f;

	Vector3 mainSpritePos;

	TweenID idleTween;
	TweenID posTween;

	void Start()
	{
		stretchTween.BindTo(gameObject);
		mainSpritePos = mainSprite.transform.localPosition;
	}

	public void PlayIdle()
	{
		// The running walk and idle tweens are skipped to their end and the stretch is reset, so
		// the new idle loop starts from a neutral shape.
		posTween.SkipToEnd();
		idleTween.SkipToEnd();
		stretchTween.Reset();

		stretchTween.TweenByY(0.9f).setTime(0.2f).setEaseInOutSine().setTweenId(ref idleTween).setLoopPingPong(-1);
	}


	public void PlayWalk()
	{
		idleTween.SkipToEnd();
		posTween.SkipToEnd();

		// The sprite goes back to its recorded position so that each walk bob starts from the same
		// height.
		mainSprite.transform.localPosition = mainSpritePos;

		LeanTween.moveLocalY(mainSprite.transform.gameObject, 0.3f, 1f)
				.setTime(0.1f)
				.setEaseOutSine()
				.setTweenId(ref posTween)
				.setLoopPingPong(-1);
	}


	public void PlayAttack()
	{
		idleTween.SkipToEnd();

		SequenceTween tween = new SequenceTween();

		tween.AppendTween(
			transform.TweenLocalPosByZ(2, 1f)
					.setTime(0.4f)
					.setEaseInCubic());
		tween.JoinTween(mainSprite.transform.SpinZ(-spinAmount).setTime(0.1f));
		tween.AddTime(0.3f);
		// After a 0.3 second hold, the walk loop starts as the body returns to z 0. The return
		// spin undoes the first one.
		tween.AddCallback(PlayWalk);
		tween.AppendTween(
			transform.TweenLocalPosZ(0, 1f)
					.setTime(0.4f)
					.setEaseOutCubic());
		tween.JoinTween(mainSprite.transform.SpinZ(spinAmount).setTime(0.1f));
	}

	public void PlayDefence()
	{
		idleTween.SkipToEnd();

		SequenceTween tween = new SequenceTween();

		tween.AppendTween(
			transform.TweenLocalPosByZ(-1.5f, 1f)
					.setTime(0.4f)
					.setEaseInCubic());
		tween.JoinTween(mainSprite.transform.SpinZ(spinAmount).setTime(0.3f));
		tween.AddTime(0.3f);
		tween.AddCallback(PlayWalk);
		tween.AppendTween(
			transform.TweenLocalPosZ(0, 1f)
					.setTime(0.4f)
					.setEaseOutCubic());
		tween.JoinTween(mainSprite.transform.SpinZ(-spinAmount).setTime(0.3f));
	}

	public void PlayDeath()
	{
		idleTween.SkipToEnd();

		SequenceTween tween = new SequenceTween();

		tween.AppendTween(transform.TweenLocalPosByZ(-3,1f).setTime(0.3f).setEaseOutCubic());
		tween.JoinTween(mainSprite.transform.SpinZ(0.25f).setTime(0.15f));
	}
}
