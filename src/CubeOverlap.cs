/*
 * Turns one slice of the cube about its local X axis. The overlap box collects the pieces inside
 * the slice and reparents them here so they turn with it. After the tween, the Cube children
 * return to mainCube and the slice's rotation is reset to the pose copied in Awake. InstantRotate
 * does the same in one frame for shuffling, with a random ±90° turn and a forced physics update.
 */
using UnityEngine;
using Aya.Events;

public class CubeOverlap : MonoListener
{
    public Transform mainCube;
    [HideInInspector]
    public OverlapBox overlapBox;

    TransformData transformData;

    protected override void Awake()
    {
        base.Awake();
        overlapBox = GetComponent<OverlapBox>();
        // The rest rotation is captured here so every turn can start from this pose.
        transformData = transform.Copy();
    }

    void Start()
    {

    }

    public void OverlapCube()
    {
        overlapBox.Overlap();

        print($"overlapBox {overlapBox.overlapCount}");
    }

    public void RotateL()
    {
        overlapBox.Overlap();

        for (int i = 0; i < overlapBox.overlapCount; i++)
        {
            overlapBox.hitResult[i].transform.parent = transform;
        }

        this.Dispatch(GameEvent.CubeRotateBegin);

        AudioManager.instance.Play("Rubikspin");
        // RotateL and RotateR differ only in the sign of the spin; both raise CubeRotateBegin,
        // which spends an action.
        transform.SpinX(0.25f).setOnComplete(OnRotateEnd).setTime(0.2f);
    }

    public void RotateR()
    {
        overlapBox.Overlap();

        for (int i = 0; i < overlapBox.overlapCount; i++)
        {
            overlapBox.hitResult[i].transform.parent = transform;
        }

        this.Dispatch(GameEvent.CubeRotateBegin);

        AudioManager.instance.Play("Rubikspin");
        transform.SpinX(-0.25f).setOnComplete(OnRotateEnd).setTime(0.2f);
    }

    void OnRotateEnd()
    {
        this.Dispatch(GameEvent.CubeRotateEnd);

        // Only objects with a Cube component go back to mainCube; any other children stay under
        // the slice.
        foreach (Cube cube in GetComponentsInChildren<Cube>())
        {
            cube.transform.parent = mainCube.transform;
        }

        // The slice is reset only after the pieces are detached, so they keep their new world
        // orientation while the empty slice returns to rest.
        transform.localRotation = transformData.localRotation;

    }

    public void InstantRotate()
    {
        overlapBox.Overlap();

        for (int i = 0; i < overlapBox.overlapCount; i++)
        {
            overlapBox.hitResult[i].transform.SetParent(transform);
        }

        // The direction is random, either +90° or -90° about local X.
        var amount = GameUtil.RandomBool() ? 90f : -90f;
        transform.Rotate(Vector3.right, amount);

        for (int i = 0; i < overlapBox.overlapCount; i++)
        {
            overlapBox.hitResult[i].transform.SetParent(mainCube.transform);
        }

        transform.localRotation = transformData.localRotation;

        // Pushes the moved transforms into physics, so the next slice's Overlap call in the same
        // shuffle sees the new layout.
        Physics.SyncTransforms();
        Physics.Simulate(1f);
    }

    [Listen(GameEvent.CubeRotateEnd, 1)]
    public void OnCubeRotateEnd()
    {
    }
}
