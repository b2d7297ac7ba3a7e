using Aya.Events;
using UnityEngine;

public class SceneDecorations : MonoListener
{
	public GameObject dotLineGO;

	// Start is called before the first frame update
	void Start()
    {
		dotLineGO.SetActive(false);
    }

	[Listen(GameEvent.TurnBegin)]
	public void OnTurnBegin()
	{
		// The dotted line shows only during turns and hides when an enemy dies.
		dotLineGO.SetActive(true);
	}

	[Listen(GameEvent.EnemyDie)]
	public void OnEnemyDie()
	{
		dotLineGO.SetActive(false);
	}
}
