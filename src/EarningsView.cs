using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows moneyEarned as text, refreshed every half second.
/// </summary>
public class EarningsView : MonoBehaviour
{
	const int SECONDSINAMINUTE = 60;

	bool timerIsRunning;
	tk2dTextMesh timeText;
	
	void Start ()
	{
		timeText = GetComponent<tk2dTextMesh>();
		timeText.text = "0";
		timeText.Commit();
		CoroutineManager.StartCoroutine(StartEarningCheck());
	}
	
	void OnDisable()
	{
		// Clearing the flag stops the loop at its next check. The coroutine runs on
		// CoroutineManager, not on this object.
		timerIsRunning = false;
	}

	
	IEnumerator StartEarningCheck ()
	{
		timerIsRunning = true;
		while(timerIsRunning)
		{
			// The pass that sees the level closed still writes the earnings once more before the
			// loop ends.
			if(LevelController.Instance.isClosed)
				timerIsRunning=false;
			timeText.text = LevelController.Instance.moneyEarned.ToString();
			timeText.Commit();
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
}
