/*
 * Keeps one static instance that moves a camera agent transform. Follow stores a target and offset
 * that Update copies onto the agent every frame, and Freeze clears them; HardLookAt and
 * SmoothLookAt place the agent directly or with an eased tween.
 */
using Cinemachine;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	[SerializeField]
	CinemachineVirtualCameraBase normalCam;
	public GameObject tiltCam;

	[SerializeField]
	Transform cameraAgent;

	public static CameraManager instance;

	[Header("Follow")]
	Vector3 followOffset = Vector3.zero;

	Transform followTransform;
	public bool followMode = false;

	TweenID smoothTween;

	void Awake()
	{
		if(instance != null)
		{
			// Destroying the earlier instance keeps the static calls pointed at the newest
			// component. Destroy here removes only that component, not its GameObject.
			Destroy(instance);
		}
		instance = this;
	}


	public static void Follow(Transform body)
	{
		Follow(body, Vector3.zero);
	}

	private void Update()
	{
		if (followMode)
		{
			cameraAgent.position = followTransform.position + followOffset;
		}
	}

	public static void Follow(Transform body, Vector3 offset)
	{
		instance.followTransform = body;
		instance.followOffset = offset;
		instance.followMode = true;
	}

	public static void Freeze()
	{
		if(instance.followMode == false)
		{
			return;
		}
		instance.followTransform = null;
		instance.followOffset = Vector3.zero;
		instance.followMode = false;
	}

	public static void HardLookAt(Vector3 pos)
	{
		// While followMode is on, Update overwrites this position on the next frame, so Freeze has
		// to run first for this to last.
		instance.cameraAgent.position = pos;
	}

	public static void SmoothLookAt(Vector3 pos, float time = 0.7f)
	{
		LeanTween.move(instance.cameraAgent.gameObject, pos, time).setEaseInOutQuad();
	}



}
