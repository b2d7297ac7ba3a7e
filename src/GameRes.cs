/*
 * Maps cube faces and battle states to sprites from per-state arrays. Index 0 holds the main icon
 * and index 1 holds the substate variant.
 */
using UnityEngine;

public class GameRes : MonoBehaviour
{
	public Sprite[] AttackSP;
	public Sprite[] DefenceSP;
	public Sprite[] AsleepSP;
	public Sprite[] FrenzySP;
	public Sprite[] DazeSP;

	void Start()
	{

	}

	public Sprite GetActionIcon(CubeFaceType faceType)
	{
		if (faceType == CubeFaceType.Attack) return AttackSP[0];
		if (faceType == CubeFaceType.Defence) return DefenceSP[0];

		return AttackSP[0];
	}

	public Sprite GetStateIcon(BattleState state, bool substate = false)
	{
		// Each array needs at least two entries whenever substate is requested.
		int stateID = substate ? 1 : 0;

		if (state == BattleState.Attack) return AttackSP[stateID];
		if (state == BattleState.Defence) return DefenceSP[stateID];
		if (state == BattleState.Asleep) return AsleepSP[stateID];
		if (state == BattleState.Frenzy) return FrenzySP[stateID];
		if (state == BattleState.Dazed) return DazeSP[stateID];

		return AttackSP[stateID];
	}
}
