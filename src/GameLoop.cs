/*
 * Drives the turn cycle by chaining events. Level start spawns an enemy and begins a turn, and a
 * turn shows the dice and shuffles the cubes. A battle hides the dice, tilts the camera, runs the
 * animation and applies damage, then ends the game, advances to a new enemy or starts another
 * turn. Most steps dispatch the next one after a fixed delay through After.
 */
using Aya.Events;
using UnityEngine;

public class GameLoop : MonoListener
{
	public AudioSource bgmAudio;

	Dice dice;
	EnemyNode enemyNode;
	CubesDetectionNode cubesDetectionNode;

	protected override void Awake()
	{
		base.Awake();
		dice = FindObjectOfType<Dice>();
		enemyNode = FindObjectOfType<EnemyNode>();
		cubesDetectionNode = FindObjectOfType<CubesDetectionNode>();
	}

	void Start()
	{
	}

	[Listen(GameEventBasic.LevelStart)]
	void OnLevelStart()
	{
		bgmAudio.Play();
		enemyNode.SpawnNewEnemy();
		this.After(0.5f, () => { this.Dispatch(GameEvent.TurnBegin); });
	}

	[Listen(GameEvent.TurnBegin)]
	void OnTurnBegin()
	{
		//Start of the turn
		dice.ShowUp();

		cubesDetectionNode.Shuffle();
	}

	[Listen(GameEvent.BattleBegin)]
	void OnBattleBegin()
	{
		////Start of the battle
		//Wait for the end of the dice animation
		
		dice.HideOut();
		this.After(0.5f, () =>
		{
			CameraManager.instance.tiltCam.SetActive(true);
			this.Dispatch(GameEvent.BattleAnimationBegin);
		});
	}

	[Listen(GameEvent.BattleAnimationBegin)]
	public void OnBattleAnimationBegin()
	{
		this.After(0.45f, () =>
		{
			this.Dispatch(GameEvent.BattleAnimationEnd);
		});
	}

	[Listen(GameEvent.BattleAnimationEnd)]
	public void OnBattleAnimationEnd()
	{
		this.Dispatch(GameEvent.HealthUpdateEnd);
	}

	[Listen(GameEvent.HealthUpdateEnd)]
	public void OnHealthUpdateEnd()
	{
		Player player = FindObjectOfType<Player>();
		Enemy enemy = FindObjectOfType<Enemy>();

		if(player.battleState == BattleState.Attack)
		{
			AudioManager.instance.Play("Attackf1");
			ScreenShake.LightShake();
			float damage = player.battleDot;
			BattleState enemyState = enemy.battleState;
			// For example, a player attack of 5 against an enemy defence of 3 deals 2, and against
			// an asleep or frenzied enemy it deals 10. A negative result is clamped to 0 below.
			if (enemyState == BattleState.Defence)
			{
				AudioManager.instance.Play("Defence1");
				damage -= enemy.battleDot;
			}
			else if (enemyState == BattleState.Asleep)
			{
				damage *= 2;
			}
			else if (enemyState == BattleState.Frenzy)
			{
				damage *= 2;
			}

			damage = Mathf.Max(damage, 0);
			
			enemy.Hurt(damage);



		}
		// The enemy strike is resolved separately, so both sides can take damage in the same
		// battle. The player's dots reduce it only in the Defence state.
		if (enemy.IsAttackState)
		{
			AudioManager.instance.Play("Attackf1");
			ScreenShake.LightShake();
			float damage = enemy.battleDot;
			if (player.battleState == BattleState.Defence)
			{
				AudioManager.instance.Play("Defence1");
				damage -= player.battleDot;
			}

			damage = Mathf.Max(damage, 0);

			player.Hurt(damage);
		}

		this.After(0.5f, () =>
		{
			this.Dispatch(GameEvent.BattleEnd);
		});

	}

	[Listen(GameEvent.BattleEnd)]
	public void OnBattleEnd()
	{
		Player player = FindObjectOfType<Player>();
		Enemy enemy = FindObjectOfType<Enemy>();

		// Player death is checked first, so if both sides reach zero only PlayerDie is dispatched.
		if (player.health <= 0)
		{
			this.Dispatch(GameEvent.PlayerDie);
		}
		else if (enemy.health <= 0)
		{
			this.Dispatch(GameEvent.EnemyDie);
		}
		else
		{
			this.Dispatch(GameEvent.TurnBegin);
		}

		////End of the battle
		CameraManager.instance.tiltCam.SetActive(false);
	}

	[Listen(GameEvent.EnemyDie)]
	public void OnEnemyDie()
	{
		this.After(0.5f, () =>
		{
			FindObjectOfType<LoopLand>().Move(1f);
			FindObjectOfType<PlayerAnimation>().PlayWalk();
		});

		this.After(1.5f, () =>
		{
			FindObjectOfType<PlayerAnimation>().PlayIdle();
			enemyNode.SpawnNewEnemy();
		});

		this.After(2f, () =>
		{
			this.Dispatch(GameEvent.TurnBegin);
		});
		
	}

}
