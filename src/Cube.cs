/*
 * Empty marker component; CubeOverlap finds cube pieces by it when reparenting them.
 */
using UnityEngine;
using Aya.Events;

public class Cube : MonoBehaviour
{
    void Start()
    {
    }
}
