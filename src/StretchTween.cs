using UnityEngine;

/// <summary>
/// Squash and stretch of a bound object: its height is scaled by a factor and its width by the inverse,
/// so it keeps its area; the depth (Z) is kept as it is.
/// </summary>
public class StretchTween
{
	Transform target;
	Vector3 orgScale;

	public static StretchTween LockZ()
	{
		return new StretchTween();
	}

	public void BindTo(GameObject gameObject)
	{
		target = gameObject.transform;
		orgScale = target.localScale;
	}

	public void Reset()
	{
		target.localScale = orgScale;
	}

	public LTDescr TweenByY(float factor)
	{
		return LeanTween.value(target.gameObject, 1f, factor, 1f)
			.setOnUpdate(y => target.localScale = new Vector3(orgScale.x / y, orgScale.y * y, orgScale.z));
	}
}
