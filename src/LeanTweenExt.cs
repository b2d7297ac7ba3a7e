/*
 * Builds LeanTween tweens on a transform. The absolute ones call LeanTween's move, scale and
 * rotate. The By and Spin ones run LeanTween.value over a plain number and read the transform's
 * start in setOnStart. That way a delay added afterwards, as SequenceTween adds, still counts from
 * where the transform is when the tween begins.
 */
using UnityEngine;

/// <summary>
/// Transform tweens, value then time. "By" tweens move from wherever the transform is when they begin;
/// Spin tweens turn whole turns about a local axis.
/// </summary>
public static class LeanTweenExt
{
	public static LTDescr setTweenId(this LTDescr tween, ref TweenID tweenId)
	{
		// TweenID is a struct, so ref writes the id into the caller's own field, which SkipToEnd
		// later looks up.
		tweenId.id = tween.uniqueId;
		return tween;
	}

	public static LTDescr TweenPos(this Transform transform, Vector3 position, float time)
	{
		return LeanTween.move(transform.gameObject, position, time);
	}

	public static LTDescr TweenPosBy(this Transform transform, Vector3 offset, float time)
	{
		// For example, offset (0, 2, 0) over 1 s from y 1: value 0.5 at half time gives y 2, and
		// the end gives y 3.
		Vector3 start = Vector3.zero;
		return LeanTween.value(transform.gameObject, 0f, 1f, time)
			.setOnStart(() => start = transform.position)
			.setOnUpdate(value => transform.position = start + offset * value);
	}

	public static LTDescr TweenPosByY(this Transform transform, float offset, float time)
	{
		return transform.TweenPosBy(Vector3.up * offset, time);
	}

	public static LTDescr TweenLocalPos(this Transform transform, Vector3 position, float time)
	{
		return LeanTween.moveLocal(transform.gameObject, position, time);
	}

	public static LTDescr TweenLocalPosZ(this Transform transform, float z, float time)
	{
		return LeanTween.moveLocalZ(transform.gameObject, z, time);
	}

	public static LTDescr TweenLocalPosByZ(this Transform transform, float offset, float time)
	{
		float start = 0f;
		return LeanTween.value(transform.gameObject, 0f, offset, time)
			.setOnStart(() => start = transform.localPosition.z)
			.setOnUpdate(value => transform.localPosition.z = start + value);
	}

	public static LTDescr TweenScale(this Transform transform, Vector3 scale, float time)
	{
		return LeanTween.scale(transform.gameObject, scale, time);
	}

	public static LTDescr TweenAngle(this Transform transform, Vector3 angle, float time)
	{
		return LeanTween.rotate(transform.gameObject, angle, time);
	}

	public static LTDescr SpinX(this Transform transform, float turns)
	{
		return Spin(transform, Vector3.right, turns);
	}

	public static LTDescr SpinZ(this Transform transform, float turns)
	{
		return Spin(transform, Vector3.forward, turns);
	}

	static LTDescr Spin(Transform transform, Vector3 axis, float turns)
	{
		Quaternion start = Quaternion.identity;
		// A spin always lasts 1 s, and 0.25 turns gives 90°. The angle multiplies on the right of
		// the start rotation, so it turns about the transform's local axis.
		return LeanTween.value(transform.gameObject, 0f, turns * 360f, 1f)
			.setOnStart(() => start = transform.localRotation)
			.setOnUpdate(angle => transform.localRotation = start * Quaternion.AngleAxis(angle, axis));
	}
}
