/*
 * Holds a health value and writes it to shieldLabel. SetHealth does not refresh the label, so
 * UpdateLabel has to follow it.
 */
using TMPro;
using UnityEngine;

public class HealthNode : MonoBehaviour
{
    public TMP_Text shieldLabel;
    public TMP_Text healthLabel;

	public float health;

    void Start()
    {
        
    }

	public void UpdateLabel()
	{
		shieldLabel.text = $"X{health}";
	}

	public void Hurt(float value)
	{
		health -= value;
		UpdateLabel();
	}

	public void SetHealth(float value)
	{
		health = value;
	}
}
