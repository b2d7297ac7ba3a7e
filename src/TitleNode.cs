using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TitleNode : MonoBehaviour
{
	public GameObject creditNode;
	public Transform visualNode;
	public Transform exitSpot;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetMouseButtonDown(0))
		{
			// Disabled at once so further clicks cannot start the level again.
			enabled = false;

			LevelStart();
		}
    }

	public void LevelStart()
	{
		creditNode.SetActive(false);
		visualNode.TweenPos(exitSpot.position, 1f)
			.setTime(0.5f)
			.setEaseInBack();

		// Dispatched 0.7 s later, just after the 0.5 s exit tween ends.
		this.After(0.7f, () => { this.Dispatch(GameEventBasic.LevelStart); });
	}

}
