/*
 * Keeps a snapshot of a transform's world and local pose and its three direction vectors. Every
 * field is a struct copied in the constructor, so later moves of the transform don't reach it.
 */
using UnityEngine;

/// <summary>
/// A transform's pose as it was when copied.
/// </summary>
public class TransformData
{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public Vector3 up;
	public Vector3 right;
	public Vector3 forward;

	public TransformData(Transform transform)
	{
		position = transform.position;
		rotation = transform.rotation;
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
		localScale = transform.localScale;
		up = transform.up;
		right = transform.right;
		forward = transform.forward;
	}
}
