/*
 * Counts enemy deaths in a static counter and shows it as "Defeated: n". The label stays hidden
 * from Start until the first turn begins.
 */
using UnityEngine;
using Aya.Events;
using TMPro;

public class DefeatedNode : MonoListener
{
    public TMP_Text mainLabel;

    public static int DefeatedCount = 0;

    void Start()
    {
        // The static count is reset here, because statics outlive a scene reload.
        DefeatedCount = 0;
        mainLabel.enabled = false;
        UpdateLabel();
    }

    [Listen(GameEvent.TurnBegin)]
    public void OnTurnBegin()
    {
        mainLabel.enabled = true;
    }

    [Listen(GameEvent.EnemyDie)]
    public void OnEnemyDie()
    {
        DefeatedCount++;
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        mainLabel.text = string.Format("Defeated: <color=#FF0050>{0}</color>", DefeatedCount);
    }
}
