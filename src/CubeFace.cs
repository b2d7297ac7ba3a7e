/*
 * Turns a mouse drag on one cube face into a slice rotation. A press records where the pointer
 * hits a plane through the face, normal to its forward axis. On release, a drag longer than one
 * unit becomes a direction, and the face's overlap box finds the CubeOverlap slices it touches.
 * Each slice then turns left or right, depending on whether the drag runs along its forward or up
 * axis. Presses are refused when no actions remain, which raises a warning, or when
 * PlayerInput.Draggable is false.
 */
using System.Collections.Generic;
using UnityEngine;
using Aya.Events;

public class CubeFace : MonoBehaviour
{
    public CubeFaceType faceType;
    public int dot = 1;

    bool dragging = false;
    OverlapBox overlapBox;
    Plane clickPlane;
    Vector3 mouseDownPos;

    void Awake()
    {
        overlapBox = GetComponent<OverlapBox>();
    }

    void Start()
    {
    }

    void Update()
    {
        // Only a drag that OnMouseDown started is ended here, on the frame the left button comes
        // up.
        if (dragging && Input.GetMouseButtonUp(0))
        {
            OnDragEnd();
        }
    }

    void OnDragEnd()
    {
        dragging = false;

        if (!MoveLongEnough()) return;

        var dragDirection = GetDragDirection();

        List<CubeOverlap> cubeOverlaps = new List<CubeOverlap>();

        overlapBox.Overlap();
        for (int i = 0; i < overlapBox.overlapCount; i++)
        {
            if (overlapBox.hitResult[i].TryGetComponent(out CubeOverlap cubeOverlap))
            {
                cubeOverlaps.Add(cubeOverlap);
            }
        }

        foreach (CubeOverlap cubeOverlap in cubeOverlaps)
        {
            cubeOverlap.overlapBox.TriggerGizmo();

            //偵測方向朝哪裡 決定往哪邊偏移轉
            float dotF = Vector3.Dot(dragDirection, cubeOverlap.transform.forward);
            float dotU = Vector3.Dot(dragDirection, cubeOverlap.transform.up);

            // The threshold 0.92 is a cone of about 23° (cos 23° ≈ 0.92). A drag inside a cone
            // along forward or up picks the turn direction, and a diagonal drag outside all four
            // cones turns nothing.
            if (dotF >= 0.92f) cubeOverlap.RotateR();
            else if (dotF <= -0.92f) cubeOverlap.RotateL();
            else if (dotU >= 0.92f) cubeOverlap.RotateL();
            else if (dotU <= -0.92f) cubeOverlap.RotateR();
        }
    }

    Vector3 GetClickPoint()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = 0.0f;
        if (clickPlane.Raycast(ray, out distance))
        {
            return ray.GetPoint(distance);
        }
        // When the ray misses the plane, the world origin stands in for the click point.
        return Vector3.zero;
    }

    bool MoveLongEnough()
    {
        // Distance is measured in world units on the face plane, so a movement of 1 unit or less
        // counts as a click and is ignored.
        if ((GetClickPoint() - mouseDownPos).magnitude > 1f) return true;
        return false;
    }

    Vector3 GetDragDirection()
    {
        return (GetClickPoint() - mouseDownPos).normalized;
    }

    void OnMouseDown()
    {
        if (ActionNode.NoActions)
        {
            this.Dispatch(GameEvent.WarnNoActionsLeft);
            return;
        }

        if (!PlayerInput.Draggable) return;

        dragging = true;

        Vector3 normal = transform.forward;
        // The plane uses the face's forward axis as its normal, so drag points stay in the face's
        // own plane.
        clickPlane = new Plane(normal, transform.position);
        mouseDownPos = GetClickPoint();

    }
}
