/// <summary>
/// Remembers the last tween stored under it, so that it can be finished early.
/// </summary>
public struct TweenID
{
	public int id;

	/// <summary>
	/// A running tween jumps to its end and stops; with none, nothing happens.
	/// </summary>
	public void SkipToEnd()
	{
		LeanTween.descr(id)?.jumpToEnd();
	}
}
