/*
 * Scrambles the cube. Each slice in sequenceOverlaps turns once, then three slices drawn from
 * allOverlaps turn. Afterwards the faces are re-read and DiceShuffleEnd lets ActionNode allow
 * rolling.
 */
using System;
using UnityEngine;
using Aya.Events;

public class CubesDetectionNode : MonoBehaviour
{
    public CubeOverlap[] allOverlaps;
    public CubeOverlap[] sequenceOverlaps;

    void Start()
    {
    }

    public void Shuffle()
    {
        foreach (CubeOverlap overlap in sequenceOverlaps)
        {
            overlap.InstantRotate();
        }

        for (int i = 0; i < 3; i++)
        {
            allOverlaps.Random().InstantRotate();
        }

        // Pulse is called directly because instant turns raise no CubeRotateEnd.
        FindObjectOfType<CubeFacesChecker>().Pulse();

        this.Dispatch(GameEvent.DiceShuffleEnd);
    }
}
