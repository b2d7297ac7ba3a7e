using System;
using UnityEngine;
using Aya.Events;

/// <summary>
/// Shared helpers: event dispatch, delayed calls, random picks, transform copies and rigidbody freezing.
/// </summary>
public static class GameUtil
{
	/// <summary>
	/// Sends eventType with args to every listener; the sender is not passed on.
	/// </summary>
	public static void Dispatch(this object sender, object eventType, params object[] args)
	{
		UEvent.Dispatch(eventType, args);
	}

	/// <summary>
	/// Calls action after delay seconds, unless the behaviour's object is gone by then.
	/// </summary>
	public static void After(this MonoBehaviour behaviour, float delay, Action action)
	{
		LeanTween.delayedCall(behaviour.gameObject, delay, action);
	}

	/// <summary>
	/// A whole number from range.x to range.y, both included.
	/// </summary>
	public static int Random(Vector2Int range)
	{
		return UnityEngine.Random.Range(range.x, range.y + 1);
	}

	public static bool RandomBool()
	{
		return UnityEngine.Random.value < 0.5f;
	}

	public static T Random<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static TransformData Copy(this Transform transform)
	{
		return new TransformData(transform);
	}

	/// <summary>
	/// Stops the body and locks it in place; returns the constraints it had, for UnFreeze.
	/// </summary>
	public static RigidbodyConstraints Freeze(this Rigidbody rigidbody)
	{
		RigidbodyConstraints constraints = rigidbody.constraints;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		return constraints;
	}

	public static void UnFreeze(this Rigidbody rigidbody, RigidbodyConstraints constraints)
	{
		rigidbody.constraints = constraints;
	}

	/// <summary>
	/// Only the editor saves prefab changes, so a running game has nothing to mark.
	/// </summary>
	public static void MarkPrefabDirty(this UnityEngine.Object target)
	{
	}
}
