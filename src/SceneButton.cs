/*
 * Makes a collider act as a button: a click invokes the event and plays a quick press to 0.7 scale
 * that ping-pongs back.
 */
using UnityEngine;
using UnityEngine.Events;

public class SceneButton : MonoBehaviour
{
	public UnityEvent unityEvent;

    // Start is called before the first frame update
    void Start()
    {
        
    }

	TweenID clickTween;

	void OnMouseUpAsButton()
	{
		unityEvent.Invoke();
		clickTween.SkipToEnd();
		LeanTween.scale(gameObject, 0.7f * transform.localScale, 1f)
				 .setTime(0.06f)
				 .setLoopPingPong(1)
				 .setTweenId(ref clickTween);
	}
}
