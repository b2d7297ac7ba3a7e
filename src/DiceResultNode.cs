/*
 * Shows the latest dice outcome. On GetDiceResult it sets the face type's icon from gameRes and
 * the total as, for example, "X7" for 7, then shows the sprite, label and borders. Every
 * CubeRotateBegin hides them again, so an old result is cleared while the cube moves.
 */
using UnityEngine;
using Shapes;
using TMPro;
using Aya.Events;

public class DiceResultNode : MonoListener
{
    public SpriteRenderer mainSprite;
    public TMP_Text mainLabel;
    public Rectangle[] borders;

    [Space]
    public GameRes gameRes;

    void Start()
    {

    }

    [Listen(GameEvent.GetDiceResult)]
    void OnGetDiceResult(CubeFaceType faceType, int totalDot)
    {
        mainSprite.sprite = gameRes.GetActionIcon(faceType);
        mainLabel.text = string.Format("X{0}", totalDot);

        ShowVisual();
    }

    [Listen(GameEvent.CubeRotateBegin)]
    void OnCubeRotateBegin()
    {
        HideVisual();
    }

    void ShowVisual()
    {
        mainSprite.gameObject.SetActive(true);
        mainLabel.gameObject.SetActive(true);

        foreach (var border in borders)
        {
            border.gameObject.SetActive(true);
        }
    }

    void HideVisual()
    {
        mainSprite.gameObject.SetActive(false);
        mainLabel.gameObject.SetActive(false);

        foreach (var border in borders)
        {
            border.gameObject.SetActive(false);
        }
    }

}
