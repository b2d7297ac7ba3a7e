using UnityEngine;

/// <summary>
/// Shakes its transform sideways for a moment, then leaves it where it was.
/// </summary>
public class Vibrator : MonoBehaviour
{
	public float strength = 0.15f;
	public float time = 0.3f;

	TweenID shakeTween;

	public void Shake()
	{
		shakeTween.SkipToEnd();
		transform.TweenLocalPos(transform.localPosition + Vector3.right * strength, time).setEaseShake().setTweenId(ref shakeTween);
	}
}
