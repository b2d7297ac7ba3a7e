/*
 * Rolls the cube as a physics die. Roll unfreezes the rigidbody and gives it an upward impulse
 * plus two torques. Once the body is still, RollEnd freezes it, tweens it back to its rest
 * position and snaps its rotation to the nearest axis-aligned pose. It then raises CubeRotateEnd
 * so the faces can be read. The die starts at hidePos, and HideOut and ShowUp tween it between
 * there and the rest position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dice : MonoBehaviour
{
    [Space]
    public Transform detectorTF;
    public Transform hidePos;
    public AudioNode collideSFX;

    public float rollForce = 10f;
    public float rollTorque = 10f;
    public float rollSpinTorque = 10f;

    [HideInInspector]
    public Rigidbody rigidbody;
    TransformData orgTransform;
    RigidbodyConstraints orgConstraints;
    bool rolling = false;
    TweenID hideTween;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        // This rest pose is both the return point after a roll and the source of the six axes that
        // rotations snap to.
        orgTransform = transform.Copy();

        // The move to hidePos comes after the copy, so orgTransform still holds the placed
        // position.
        transform.position = hidePos.position;
    }

    void Start()
    {
        // The value Freeze returns is kept and handed to UnFreeze at each roll.
        orgConstraints = rigidbody.Freeze();
        transform.position = hidePos.position;
    }

    void Update()
    {
        if (rolling && IsStaying()) RollEnd();
    }

    public void RollEnd()
    {
        rolling = false;

        rigidbody.Freeze();
        transform.TweenPos(orgTransform.position, 1f).setTime(0.3f).setEaseOutSine();
        // Forward and up are each snapped to the nearest of the six rest axes. For example, with
        // an identity rest pose, a forward of (0.1, 0.2, 0.97) snaps to +forward.
        var direction = GetSnapDirection(transform.forward);
        var upDirection = GetSnapDirection(transform.up);
        var angle = Quaternion.LookRotation(direction, upDirection);

        transform.TweenAngle(angle.eulerAngles, 1f).setTime(0.3f).setOnComplete(ResetRollEnd).setEaseInOutSine();
    }

    void ResetRollEnd()
    {
        this.Dispatch(GameEvent.CubeRotateEnd);
        detectorTF.rotation = orgTransform.rotation;
    }

    public Vector3 GetSnapDirection(Vector3 checkDirection)
    {
        // Negative infinity lets the first axis always win, so the result is always one of the six
        // rest directions.
        float largestDot = float.NegativeInfinity;
        Vector3 result = checkDirection;

        //getCubeFaces
        List<Vector3> directions = new List<Vector3>();
        directions.Add(orgTransform.up);
        directions.Add(-orgTransform.up);

        directions.Add(orgTransform.right);
        directions.Add(-orgTransform.right);

        directions.Add(orgTransform.forward);
        directions.Add(-orgTransform.forward);

        foreach (Vector3 dir in directions)
        {
            var dot = Vector3.Dot(dir, checkDirection);

            if (dot > largestDot)
            {
                largestDot = dot;
                result = dir;
            }
        }

        return result;
    }

    public bool IsStaying()
    {
        if (rigidbody.IsSleeping()) return true;

        Vector3 velo = rigidbody.velocity;

        // Any speed below 0.03 counts as at rest, even while the body is still awake.
        if (velo.magnitude < 0.03f) return true;

        if (velo.x == 0 && velo.y == 0 && velo.z == 0) return true;

        return false;
    }

    public void Roll()
    {
        if (rolling) return;

        this.Dispatch(GameEvent.CubeRotateBegin);

        rigidbody.UnFreeze(orgConstraints);
        rigidbody.AddTorque(Vector3.left * rollTorque, ForceMode.Impulse);
        // The force is scaled by mass, so rollForce is a speed change. For example, rollForce 10
        // launches upward at 10 units per second whatever the mass.
        rigidbody.AddForce(Vector3.up * rigidbody.mass * rollForce, ForceMode.Impulse);
        rigidbody.AddTorque(Vector3.up * rollSpinTorque, ForceMode.Impulse);

        // The half-second delay keeps the still, sleeping body from ending the roll before it
        // gets going.
        this.After(0.5f, () => rolling = true);
    }

    public void HideOut()
    {
        transform.TweenPos(hidePos.position, 1f).setTweenId(ref hideTween).setTime(0.5f).setEaseInBack();
    }

    public void ShowUp()
    {
        transform.TweenPos(orgTransform.position, 1f).setTweenId(ref hideTween).setTime(0.5f).setEaseOutBack();
    }

    void OnCollisionEnter(Collision other)
    {
        // Every collision, with anything, plays the sound.
        collideSFX.Play();
    }
}
