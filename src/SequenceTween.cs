using System;

/// <summary>
/// Lines tweens up in time: AppendTween starts a tween after all that is there, JoinTween starts it with
/// the last appended one, AddTime waits, AddCallback calls at the current end.
/// </summary>
public class SequenceTween
{
	float lastStart;
	float endTime;

	public void AppendTween(LTDescr tween)
	{
		lastStart = endTime;
		JoinTween(tween);
	}

	public void JoinTween(LTDescr tween)
	{
		tween.setDelay(lastStart + tween.delay);
		endTime = Math.Max(endTime, tween.delay + tween.time);
	}

	public void AddTime(float time)
	{
		endTime += time;
	}

	public void AddCallback(Action callback)
	{
		LeanTween.delayedCall(endTime, callback);
	}
}
