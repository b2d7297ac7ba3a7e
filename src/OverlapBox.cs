using UnityEngine;

/// <summary>
/// A box at this transform (center and size in its local space): Overlap finds the colliders on
/// layerMask that touch it.
/// </summary>
public class OverlapBox : MonoBehaviour
{
	public Vector3 center;
	public Vector3 size = Vector3.one;
	public int layerMask = ~0;

	[HideInInspector]
	public Collider[] hitResult = new Collider[32];
	[HideInInspector]
	public int overlapCount;

	public void Overlap()
	{
		overlapCount = Physics.OverlapBoxNonAlloc(transform.TransformPoint(center), Vector3.Scale(size * 0.5f, transform.lossyScale),
			hitResult, transform.rotation, layerMask);
	}

	/// <summary>
	/// Flashes the box's gizmo; gizmos are drawn only in the editor, so a running game shows nothing.
	/// </summary>
	public void TriggerGizmo()
	{
	}
}
