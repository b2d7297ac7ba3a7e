/*
 * Shows a damage number that rises and fades. ShowNumber resets the label to its recorded start
 * position, tweens it up half a unit over 0.4 seconds, and fades its alpha out during the last 0.1
 * seconds.
 */
using TMPro;
using UnityEngine;

public class HurtLabel : MonoBehaviour
{
	private TMP_Text mainLabel;

	private Vector3 orgPos;

	private TweenID posTween;
	private TweenID alphaTween;

	void Awake()
	{
		mainLabel = GetComponent<TMP_Text>();
		orgPos = transform.localPosition;
	}

	void Start()
    {
		SetVisible(false);
    }

	public void ShowNumber(float number)
	{
		mainLabel.text = $"-{number}";

		SetVisible(true);

		float timeStay = 0.4f;

		transform.localPosition = orgPos;

		LeanTween.moveLocalY(transform.gameObject, orgPos.y + 0.5f, 1f)
				 .setEaseOutSine()
				 .setTime(timeStay)
				 .setTweenId(ref posTween);

		float timeFade = 0.1f;
		mainLabel.alpha = 1f;
		mainLabel.TweenAlpha(0f)
				 .setDelay(timeStay - timeFade)
				 .setTime(timeFade)
				 .setTweenId(ref alphaTween);

	}

	public void SetVisible(bool state)
	{
		mainLabel.enabled = state;
	}

	
	public void TestShowNumber()
	{
		if(Application.isPlaying == false) return;
		ShowNumber(Random.Range(0,9));
	}
}
