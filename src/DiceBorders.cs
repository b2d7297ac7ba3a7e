/*
 * Shows the border objects only while something is turning. They are hidden at start and on
 * CubeRotateEnd, and shown on CubeRotateBegin, which both slice turns and dice rolls raise.
 */
using UnityEngine;
using Aya.Events;

public class DiceBorders : MonoListener
{
    public GameObject[] borders;

    void Start()
    {
        foreach (var border in borders)
        {
            border.SetActive(false);
        }

    }

    [Listen(GameEvent.CubeRotateBegin)]
    void OnCubeRotateBegin()
    {
        foreach (var border in borders)
        {
            border.SetActive(true);
        }
    }

    [Listen(GameEvent.CubeRotateEnd)]
    void OnCubeRotateEnd()
    {
        foreach (var border in borders)
        {
            border.SetActive(false);
        }
    }
}
