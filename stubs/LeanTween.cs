// Stand-in for LeanTween (outside library, MIT; no registry serves it): the calls this game makes. Tweens
// advance each frame from a hidden object's Update; each reads its start value when it begins, after its delay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	/// <summary>
	/// This list has no limit, unlike LeanTween, which has a fixed number of tween slots set by
	/// LeanTween.init and reports an error when they run out.
	/// </summary>
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;
	static int lastId;

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
		}
		var tween = new LTDescr { uniqueId = ++lastId, gameObject = gameObject, from = from, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	static LTDescr Tween(GameObject gameObject, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
	{
		Vector3 start = Vector3.zero, stop = Vector3.zero;
		return value(gameObject, 0, 1, time)
			.setOnStart(() => stop = end(start = get()))
			.setOnUpdate(f => set(Vector3.LerpUnclamped(start, stop, f)));
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.position, v => t.position = v, start => to);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition, v => t.localPosition = v, start => to);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition, v => t.localPosition.y = v.y, start => new Vector3(start.x, to, start.z));
	}

	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition, v => t.localPosition.z = v.z, start => new Vector3(start.x, start.y, to));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localScale, v => t.localScale = v, start => to);
	}

	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		Quaternion start = Quaternion.identity, end = Quaternion.Euler(to);
		return value(gameObject, 0, 1, time).setOnStart(() => start = t.rotation).setOnUpdate(f => t.rotation = Quaternion.SlerpUnclamped(start, end, f));
	}

	public static LTDescr delayedCall(GameObject gameObject, float delay, Action callback) => value(gameObject, 0, 0, 0).setDelay(delay).setOnComplete(callback);

	public static LTDescr delayedCall(float delay, Action callback) => value(null, 0, 0, 0).setDelay(delay).setOnComplete(callback);

	/// <summary>The running tween with this id, or null.</summary>
	public static LTDescr descr(int uniqueId) => tweens.FirstOrDefault(t => t.uniqueId == uniqueId);

	internal static void Remove(LTDescr tween) => tweens.Remove(tween);

	void Update()
	{
		foreach (var tween in tweens.ToArray())
			if (tweens.Contains(tween)) tween.Advance(Time.deltaTime);
	}
}

public class LTDescr
{
	public int uniqueId;
	public float time, delay;
	internal GameObject gameObject;
	internal float from, to;
	float passed, overshoot = 1;
	int loops;
	bool started, destroyOnComplete;
	Func<float, float> ease = t => t;
	Action onStart, onComplete;
	Action<float> onUpdate;

	public LTDescr setTime(float time) { this.time = time; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	/// <summary>There and back count times (-1: for ever), ending where it began.</summary>
	public LTDescr setLoopPingPong(int count) { loops = count; return this; }
	public LTDescr setOnStart(Action action) { onStart = action; return this; }
	public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setDestroyOnComplete(bool destroy) { destroyOnComplete = destroy; return this; }
	public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }

	LTDescr setEase(Func<float, float> ease) { this.ease = ease; return this; }
	public LTDescr setEaseOutSine() => setEase(t => MathF.Sin(t * MathF.PI / 2));
	public LTDescr setEaseInOutSine() => setEase(t => (1 - MathF.Cos(t * MathF.PI)) / 2);
	public LTDescr setEaseOutQuad() => setEase(t => 1 - (1 - t) * (1 - t));
	public LTDescr setEaseInOutQuad() => setEase(t => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t));
	public LTDescr setEaseInCubic() => setEase(t => t * t * t);
	public LTDescr setEaseOutCubic() => setEase(t => 1 - (1 - t) * (1 - t) * (1 - t));
	public LTDescr setEaseInBack() => setEase(t => t * t * ((1.70158f * overshoot + 1) * t - 1.70158f * overshoot));
	public LTDescr setEaseOutBack() => setEase(t => 1 + (t - 1) * (t - 1) * ((1.70158f * overshoot + 1) * (t - 1) + 1.70158f * overshoot));
	public LTDescr setEaseShake() => setEase(t => MathF.Sin(t * MathF.PI * 6) * (1 - t));
	public LTDescr setEaseOutBounce() => setEase(t =>
	{
		float n = 7.5625f;
		if (t < 1 / 2.75f) return n * t * t;
		if (t < 2 / 2.75f) return n * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return n * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return n * (t -= 2.625f / 2.75f) * t + 0.984375f;
	});

	internal void Advance(float dt)
	{
		if (gameObject is object && gameObject == null)
		{
			LeanTween.Remove(this); // its object is gone
			return;
		}
		passed += dt;
		if (passed < delay) return;
		float ratio = time > 0 ? (passed - delay) / time : 1;
		if (loops == 0 ? ratio >= 1 : loops > 0 && ratio >= 2 * loops)
		{
			jumpToEnd();
			return;
		}
		Begin();
		Apply(loops == 0 ? ratio : 1 - MathF.Abs(ratio % 2 - 1));
	}

	void Begin()
	{
		if (started) return;
		started = true;
		onStart?.Invoke();
	}

	void Apply(float ratio) => onUpdate?.Invoke(from + (to - from) * ease(ratio));

	/// <summary>Puts the tween at its end value, then ends it as it would end by itself.</summary>
	public void jumpToEnd()
	{
		LeanTween.Remove(this);
		Begin();
		Apply(loops == 0 ? 1 : 0);
		onComplete?.Invoke();
		if (destroyOnComplete) UnityEngine.Object.Destroy(gameObject);
	}
}
