/*
 * Scrolls the ground by moving moveNode a third of the gap between the two land pieces per call.
 * After every third move it puts both pieces back at their start positions.
 */
using UnityEngine;

public class LoopLand : MonoBehaviour
{
	public Transform land1;
	public Transform land2;

	public Transform moveNode;

	Vector3 offset;

	Vector3 orgPosLand1;
	Vector3 orgPosLand2;

	int moveIdx = 0;

	void Start()
    {
		offset = land1.position - land2.position;

		orgPosLand1 = land1.position;
		orgPosLand2 = land2.position;
	}

    public void Move(float time = 1f)
	{
		moveIdx += 1;

		moveNode.TweenPosBy(offset/3, 1f).setEaseInOutSine()
					.setOnComplete(() => {
						if(moveIdx >= 3)
						{
							moveIdx = 0;

							land1.position = orgPosLand1;
							land2.position = orgPosLand2;
						}
					})
					.setTime(time)
					;
	}
}
