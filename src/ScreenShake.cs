using UnityEngine;

/// <summary>
/// Shakes the main camera through the Vibrator on it.
/// </summary>
public static class ScreenShake
{
	public static void LightShake()
	{
		Camera.main.GetComponent<Vibrator>().Shake();
	}
}
