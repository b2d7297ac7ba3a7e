/// <summary>
/// Events that are part of every level, beside the game's own GameEvent.
/// </summary>
public enum GameEventBasic
{
	LevelStart,
}

public enum GameEvent
{
	CubeRotateBegin,
	CubeRotateEnd,

	/// <summary>
	/// Listeners take the face type and the total dot count.
	/// </summary>
	GetDiceResult,

	TurnBegin,

	WarnNoActionsLeft,

	DiceShuffleEnd,

	BattleBegin,
	BattleAnimationBegin,
	BattleAnimationEnd,

	HealthUpdateEnd,
	BattleEnd,

	PlayerDie,
	EnemyDie,
}

/// <summary>
/// Only these two faces exist, so the other fallbacks are never reached from the dice.
/// </summary>
public enum CubeFaceType
{
	Attack,
	Defence,

}

public enum BattleState
{
	Attack,
	Defence,
	Asleep,
	Frenzy,
	Dazed,
}
