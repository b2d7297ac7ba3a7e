/*
 * Reads the dice outcome from the cube faces, once at start and after every rotation end. It
 * selects the faces whose negated forward axis lies within about 23° of resultDirection. Their dot
 * values are summed, and the type is Defence when at least five selected faces are defence faces,
 * otherwise Attack. Both values go out in a GetDiceResult event.
 */
using System.Collections.Generic;
using UnityEngine;
using Aya.Events;

public class CubeFacesChecker : MonoListener
{
    CubeFace[] cubeFaces;

    public Vector3 resultDirection = Vector3.up;

    protected override void Awake()
    {
        base.Awake();
        cubeFaces = GetComponentsInChildren<CubeFace>();
    }

    void Start()
    {
        Pulse();
    }

    [Listen(GameEvent.CubeRotateEnd, -1)]
    public void Pulse()
    {
        List<CubeFace> resultFaces = new List<CubeFace>();
        foreach (var face in cubeFaces)
        {
            var dot = Vector3.Dot(-face.transform.forward, resultDirection);
            if (dot >= 0.92f)
            {
                resultFaces.Add(face);
            }
        }

        GetResult(resultFaces);
    }


    public void GetResult(List<CubeFace> resultFaces)
    {
        CubeFaceType faceType = CubeFaceType.Attack;
        int totalDot = 0;

        int defenceCount = 0;
        foreach (var face in resultFaces)
        {
            totalDot += face.dot;
            if (face.faceType == CubeFaceType.Defence) defenceCount++;
        }

        // For example, five defence faces among those selected give Defence and four give Attack,
        // whatever the total dot.
        if (defenceCount >= 5) faceType = CubeFaceType.Defence;

        this.Dispatch(GameEvent.GetDiceResult, faceType, totalDot);
    }
}
