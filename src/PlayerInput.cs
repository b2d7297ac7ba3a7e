/*
 * Keeps static flags that other code can read. Draggable is cleared while a cube rotates and set
 * again when the rotation ends or a turn begins, and InBattle is reset to false each turn.
 */
using Aya.Events;
using UnityEngine;

public class PlayerInput : MonoListener
{
	static public bool Draggable = true;
	static public bool InBattle = false;

	ActionNode actionNode;

    // Start is called before the first frame update
    void Start()
    {
		actionNode = FindObjectOfType<ActionNode>();

		Draggable = true;
		InBattle = false;
	}

	[Listen(GameEvent.TurnBegin)]
	public void OnTurnBegin()
	{
		Draggable = true;
		InBattle = false;
	}

	[Listen(GameEvent.CubeRotateBegin)]
	public void OnCubeRotateBegin()
	{
		Draggable = false;
	}

	[Listen(GameEvent.CubeRotateEnd)]
	public void OnCubeRotateEnd()
	{
		Draggable = true;
	}

}
