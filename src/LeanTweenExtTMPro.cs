using TMPro;

/// <summary>
/// Text tweens.
/// </summary>
public static class LeanTweenExtTMPro
{
	/// <summary>
	/// Fades from the alpha the label has when the tween begins.
	/// </summary>
	public static LTDescr TweenAlpha(this TMP_Text label, float alpha)
	{
		float start = 1f;
		return LeanTween.value(label.gameObject, 0f, 1f, 1f)
			.setOnStart(() => start = label.alpha)
			.setOnUpdate(value => label.alpha = start + (alpha - start) * value);
	}
}
