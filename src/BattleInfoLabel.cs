/*
 * Shows the game-over banner. On player death it reveals the main and sub labels, then drops the
 * panel from five units above its start position back into place with a bounce.
 */
using UnityEngine;
using Aya.Events;
using TMPro;

public class BattleInfoLabel : MonoListener
{
    public TMP_Text mainLabel;
    public TMP_Text subLabel;

    Vector3 orgPos;

    void Start()
    {
        // Records the rest position that the drop animates back to.
        orgPos = transform.localPosition;
    }

    public void SetMainLabel(string text)
    {
        mainLabel.gameObject.SetActive(true);
        mainLabel.text = text;
    }

    [Listen(GameEvent.PlayerDie)]
    public void OnPlayerDie()
    {
        SetMainLabel("Game Over");
        subLabel.gameObject.SetActive(true);

        transform.localPosition = orgPos + Vector3.up * 5;
        transform.TweenPos(orgPos, 1f).setTime(0.8f).setEaseOutBounce();
    }
}
