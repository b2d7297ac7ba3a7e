/*
 * Shows a strip of state icons and animates it shifting by one slot. Awake records the original
 * transform of each slot. SetStates moves the sprites one step along the strip. PlayAnimation then
 * places each renderer at the recorded spot of the slot after it and tweens it back to its own, so
 * the icons appear to slide over. The fourth renderer only supplies the start position for the
 * next icon, and the last slot stays hidden until the first animation.
 */
using UnityEngine;

public class EnemyStateNode : MonoBehaviour
{
	public SpriteRenderer lastStateRenderer;
	public SpriteRenderer currentStateRenderer;
	public SpriteRenderer nextStateRenderer;
	public SpriteRenderer next2StateRenderer;

	public GameRes gameRes;


	Transform lastStateTF => lastStateRenderer.transform;
	Transform currentStateTF => currentStateRenderer.transform;
	Transform nextStateTF => nextStateRenderer.transform;
	Transform next2StateTF => next2StateRenderer.transform;

	TransformData lastStateOrg;
	TransformData currentStateOrg;
	TransformData nextStateOrg;
	TransformData next2StateOrg;

	void Awake()
	{
		lastStateOrg = lastStateRenderer.transform.Copy();
		currentStateOrg = currentStateRenderer.transform.Copy();
		nextStateOrg = nextStateRenderer.transform.Copy();
		next2StateOrg = next2StateRenderer.transform.Copy();
	}

    void Start()
    {
		lastStateRenderer.gameObject.SetActive(false);
    }

	public void SetStates(BattleState newState, BattleState nextState)
	{
		// The outgoing current sprite is kept in the last slot so that PlayAnimation can slide and
		// shrink it out, which means SetStates must run before PlayAnimation.
		lastStateRenderer.sprite = currentStateRenderer.sprite;
		currentStateRenderer.sprite = gameRes.GetStateIcon(newState);
		nextStateRenderer.sprite = gameRes.GetStateIcon(nextState, true);
	}

	public void PlayAnimation()
	{
		lastStateRenderer.gameObject.SetActive(true);
		lastStateTF.localPosition = currentStateOrg.localPosition;
		currentStateTF.localPosition = nextStateOrg.localPosition;
		nextStateTF.localPosition = next2StateOrg.localPosition;

		// Each tween is built with a duration of 1 and then set to this time, so the slide lasts
		// 0.5 seconds.
		float timeMove = 0.5f;

		lastStateTF.TweenLocalPos(lastStateOrg.localPosition, 1f)
					.setEaseInOutSine()
					.setTime(timeMove);
		currentStateTF.TweenLocalPos(currentStateOrg.localPosition, 1f)
					.setEaseInOutSine()
					.setTime(timeMove);
		nextStateTF.TweenLocalPos(nextStateOrg.localPosition, 1f)
					.setEaseInOutSine()
					.setTime(timeMove);

		lastStateTF.localScale = currentStateOrg.localScale;
		currentStateTF.localScale = nextStateOrg.localScale;
		// The next icon grows from zero while the old one shrinks to zero, and the current icon
		// pops in with an overshoot of 8.
		nextStateTF.localScale = Vector3.zero;
		float timeScale = 0.5f;

		lastStateTF.TweenScale(Vector3.zero, 1f)
					.setEaseOutSine()
					.setTime(timeScale);
		currentStateTF.TweenScale(currentStateOrg.localScale, 1f)
					.setEaseOutBack().setOvershoot(8)
					.setTime(timeScale);
		nextStateTF.TweenScale(nextStateOrg.localScale, 1f)
					.setEaseOutSine()
					.setTime(timeScale);
	}
}
