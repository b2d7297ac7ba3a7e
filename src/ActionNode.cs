/*
 * Keeps a per-turn action budget in a static counter. Each TurnBegin refills it to maxAction, and
 * each CubeRotateBegin spends one, refreshes the label and bobs it. The roll button shows only
 * while actions remain, and CubeFace reads NoActions to refuse new drags. Rolling is gated by
 * canRoll, which a dice result or shuffle end sets and a roll clears. The go button appears on a
 * dice result and starts the battle, once per PlayerInput.InBattle cycle.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Aya.Events;

public class ActionNode : MonoListener
{
    [Space]
    public int maxAction = 3;
    public GameObject rollButton;
    public GameObject goButton;
    public TMP_Text actionsLabel;
    public Vibrator actionsLabelVibrator;

    public static int CurrentActions;
    public static bool NoActions { get { return CurrentActions <= 0; } }
    TweenID actionLabelMoveTween;
    bool canRoll = false;

    void Start()
    {
        // Start calls the turn handler directly, so the count and label are set before the first
        // TurnBegin event arrives.
        OnTurnBegin();
    }

    [Listen(GameEvent.CubeRotateBegin)]
    void OnCubeRotateBegin()
    {
        goButton.SetActive(false);
        // Dice.Roll also raises CubeRotateBegin, so a roll spends an action just as a slice turn
        // does.
        CurrentActions--;
        UpdateActionLabel();

        // A ping-pong count of 1 lifts the label 0.4 and brings it back once for each spent
        // action.
        actionsLabel.transform.TweenPosByY(0.4f, 1f).setEaseOutSine().setTime(0.1f).setLoopPingPong(1)
            .setTweenId(ref actionLabelMoveTween);
    }

    [Listen(GameEvent.TurnBegin)]
    void OnTurnBegin()
    {
        CurrentActions = maxAction;
        UpdateActionLabel();
    }

    [Listen(GameEvent.WarnNoActionsLeft)]
    public void OnWarnNoActionsLeft()
    {
        actionsLabelVibrator.Shake();
    }

    void UpdateActionLabel()
    {
        actionsLabel.text = string.Format("ACTIONS:<color=#FF0050>{0}</color>", CurrentActions);
        // A count of zero or below hides the roll button. For example, with maxAction 3, three
        // rotate-begins leave 0, and the button stays hidden until the next TurnBegin.
        if (CurrentActions <= 0)
        {
            rollButton.gameObject.SetActive(false);
            return;
        }
        rollButton.gameObject.SetActive(true);
    }

    [Listen(GameEvent.GetDiceResult)]
    public void OnGetDiceResult()
    {
        canRoll = true;
        goButton.SetActive(true);
    }

    [Listen(GameEvent.DiceShuffleEnd)]
    public void OnDiceShuffleEnd()
    {
        canRoll = true;
    }

    public void RollAction()
    {
        // Blocks a second roll until GetDiceResult or DiceShuffleEnd sets the flag again.
        if (!canRoll) return;

        AudioManager.instance.Play("Rubikspin");
        FindObjectOfType<Dice>()?.Roll();

        canRoll = false;
    }

    public void GoAction()
    {
        // InBattle stops a second BattleBegin until it is cleared.
        if (PlayerInput.InBattle) return;

        PlayerInput.InBattle = true;

        this.Dispatch(GameEvent.BattleBegin);
    }
}
