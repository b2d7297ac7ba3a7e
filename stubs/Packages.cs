// Stand-ins for the Unity packages TextMesh Pro (TMPro), Cinemachine and Shapes: only what the game calls.
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.Graphic
	{
		public float alpha = 1;
		internal override bool Visible => base.Visible && alpha > 0;
	}
}

namespace Cinemachine
{
	public struct LensSettings
	{
		public float OrthographicSize;
	}

	public class CinemachineVirtualCameraBase : MonoBehaviour { }

	/// <summary>Its lens goes to the main camera at once, as the live camera's does through the brain.</summary>
	public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
	{
		[SerializeField] LensSettings lens;
		public LensSettings m_Lens
		{
			get => lens;
			set
			{
				lens = value;
				if (Camera.main != null) Camera.main.orthographicSize = value.OrthographicSize;
			}
		}
	}
}

namespace Shapes
{
	/// <summary>A drawn rectangle; the placeholder draws nothing.</summary>
	public class Rectangle : MonoBehaviour { }
}
