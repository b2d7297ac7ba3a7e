/*
 * Holds the player's battle state, dot total and health, and reacts to game events. A dice result
 * sets the state and its icon, and a turn start shows the info and idles. Battle animation start
 * plays an attack or defence move, and death drops the player and destroys it. Health lives in a
 * child HealthNode, and Hurt forwards to it and to the hurt label.
 */
using Aya.Events;
using UnityEngine;

public class Player : MonoListener
{
	[Space]
	public float maxHealth = 10f;

    public float health
	{
		get
		{
			return healthNode.health;
		}
	}

	public SpriteRenderer stateRenderer;

	public GameRes gameRes;
	
	
	public BattleState battleState;
	public int battleDot;

	HealthNode healthNode;
	HurtLabel hurtLabel;
	PlayerAnimation animation;

	protected override void Awake()
	{
		base.Awake();
		healthNode = GetComponentInChildren<HealthNode>();
		hurtLabel = GetComponentInChildren<HurtLabel>();
		animation = GetComponentInChildren<PlayerAnimation>();

		// Health is set in Awake so it is in place before Start methods run. The label is only
		// refreshed in Start.
		healthNode.SetHealth(maxHealth);
	}


	void Start()
    {
		healthNode.UpdateLabel();
		SetInfoVisible(false);
    }


	[Listen(GameEvent.EnemyDie)]
	public void OnEnemyDie()
	{
		SetInfoVisible(false);
	}

	[Listen(GameEvent.PlayerDie)]
	public void OnPlayerDie()
	{
		AudioManager.instance.Play("Playerdeath");

		transform.TweenPosByY(-3, 1f)
			.setEaseInCubic()
			.setDestroyOnComplete(true)
			.setTime(.4f);
	}

	[Listen(GameEvent.TurnBegin)]
	public void OnTurnBegin()
	{
		SetInfoVisible(true);
		animation.PlayIdle();
	}


	public void SetInfoVisible(bool state)
	{
		stateRenderer.gameObject.SetActive(state);
		healthNode.gameObject.SetActive(state);
	}

	[Listen(GameEvent.GetDiceResult)]
	void OnGetDiceResult(CubeFaceType faceType, int totalDot)
	{
		if (faceType == CubeFaceType.Attack)
		{
			battleState = BattleState.Attack;
		}
		else if (faceType == CubeFaceType.Defence)
		{
			battleState = BattleState.Defence;
		}

		battleDot = totalDot;

		stateRenderer.sprite = gameRes.GetStateIcon(battleState);
	}

	public void Hurt(float hurtValue)
	{
		healthNode.Hurt(hurtValue);
		hurtLabel.ShowNumber(hurtValue);

		// A fully blocked hit still shows -0 but plays no hurt effect.
		if(hurtValue > 0)
		{
			animation.hurtVFX.Play();
		}
	}

	// All in one
	[Listen(GameEvent.BattleAnimationBegin)]
	public void PlayBattleAnimation()
	{
		if(battleState == BattleState.Attack)
		{
			animation.PlayAttack();
		}
		else if(battleState == BattleState.Defence)
		{
			animation.PlayDefence();
		}
	}



}
