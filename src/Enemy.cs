/*
 * Runs an enemy with health and a two-step state plan. Each TurnBegin makes the previewed
 * nextState the current battleState, draws a new nextState by weighted chance and a battleDot from
 * attackRange, and refreshes the state display and idle animation. Hurt shows the number, applies
 * it to the health node and plays the hurt effect for positive values. On the battle animation
 * event it plays the clip for the current state, and on EnemyDie it plays a sound and sinks away
 * before being destroyed.
 */
using UnityEngine;
using Aya.Events;

public class Enemy : MonoListener
{
    [Header("Health and Battle")]
    public float maxHealth = 20f;
    public Vector2Int attackRange;
    public Vector2Int defenceRange;
    public Vector2Int frenzyAttackRange;
    public BattleState battleState;
    public BattleState nextState;

    public int battleDot;

    [Header("State Probability")]
    public float AttackProbability = 0.5f;
    public float DefenceProbability = 0.5f;
    public float AsleepProbability = 0.5f;
    public float FrenzyProbability = 0.5f;
    public float DazedProbability = 0.5f;

    HealthNode healthNode;
    HurtLabel hurtLabel;
    EnemyStateNode enemyStateNode;
    EnemyAnimation animation;

    public float health { get { return healthNode.health; } }
    /// <summary>
    /// Frenzy counts as an attack state along with Attack.
    /// </summary>
    public bool IsAttackState { get { return battleState == BattleState.Attack || battleState == BattleState.Frenzy; } }

    protected override void Awake()
    {
        base.Awake();
        healthNode = GetComponentInChildren<HealthNode>();
        hurtLabel = GetComponentInChildren<HurtLabel>();
        enemyStateNode = GetComponentInChildren<EnemyStateNode>();
        animation = GetComponentInChildren<EnemyAnimation>();
        // Health is filled in Awake, before Start refreshes its label.
        healthNode.SetHealth(maxHealth);
    }

    void Start()
    {
        healthNode.UpdateLabel();
        nextState = RandomState();
        // At spawn, the current and next slots both show the same drawn state.
        enemyStateNode.SetStates(nextState, nextState);
    }

    public void Hurt(float hurtValue)
    {
        hurtLabel.ShowNumber(hurtValue);
        healthNode.Hurt(hurtValue);

        if (hurtValue > 0)
        {
            animation.hurtVFX.Play();
        }
    }


    [Listen(GameEvent.TurnBegin)]
    public void OnTurnBegin()
    {
        battleState = nextState;
        nextState = RandomState();
        // battleDot is drawn from attackRange each turn, whatever state was chosen.
        battleDot = GameUtil.Random(attackRange);

        enemyStateNode.SetStates(battleState, nextState);
        enemyStateNode.PlayAnimation();
        animation.PlayIdle();
    }

    public BattleState RandomState()
    {
        // The index is cast straight to BattleState, so this order must follow the enum's order.
        float[] probs = { AttackProbability, DefenceProbability, AsleepProbability, FrenzyProbability, DazedProbability };

        return (BattleState)ChooseState(probs);

    }

    /// <summary>
    /// Weighted pick: a uniform value in [0, total] walks through the weights until it falls inside
    /// one. For example, five weights of 0.5 give a total of 2.5, and a draw of 0.75 passes index 0
    /// and then lands at 0.25 &lt; 0.5, so it returns 1.
    /// </summary>
    private int ChooseState(float[] probs)
    {
        float total = 0f;
        foreach (float p in probs)
        {
            total += p;
        }

        float randValue = Random.value * total;

        for (int i = 0; i < probs.Length; i++)
        {
            if (randValue < probs[i])
            {
                return i;
            }
            randValue -= probs[i];
        }

        // Random.value can be exactly 1, so randValue can equal the total and pass every check.
        // All-zero weights also end here, giving the last state.
        return probs.Length - 1;
    }

    [Listen(GameEvent.EnemyDie)]
    public void OnEnemyDie()
    {
        AudioManager.instance.Play("Bossdeath");
        // Sinks 3 units over 0.4 s, then destroys the object.
        transform.TweenPosByY(-3f, 1f).setEaseInCubic().setDestroyOnComplete(true).setTime(0.4f);
    }

    [Listen(GameEvent.BattleAnimationBegin)]
    public void PlayBattleAnimation()
    {
        // A state with no matching branch leaves the current animation running.
        if (battleState == BattleState.Attack) animation.PlayAttack();
        else if (battleState == BattleState.Defence) animation.PlayDefence();
        else if (battleState == BattleState.Asleep) animation.PlayAsleep();
        else if (battleState == BattleState.Frenzy) animation.PlayFrenzyAttack();
        else if (battleState == BattleState.Dazed) animation.PlayDazed();
    }
}
