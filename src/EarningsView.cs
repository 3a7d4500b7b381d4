/*
 * Shows the money earned in this text mesh by reading LevelController every half second in a
 * coroutine. The loop ends when the component is disabled. Once the level is closed, it writes the
 * amount one last time and then stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EarningsView : MonoBehaviour
{
	const int SECONDSINAMINUTE = 60;

	bool earningCheckIsRunning;
	tk2dTextMesh earningsText;
	
	void Start ()
	{
		earningsText = GetComponent<tk2dTextMesh>();
		earningsText.text = "0";
		earningsText.Commit();
		CoroutineManager.StartCoroutine(StartEarningCheck());
	}
	
	void OnDisable()
	{
		earningCheckIsRunning = false;
	}

	
	IEnumerator StartEarningCheck ()
	{
		earningCheckIsRunning = true;
		while(earningCheckIsRunning)
		{
			if(LevelController.Instance.isClosed)
				earningCheckIsRunning=false;
			earningsText.text = LevelController.Instance.moneyEarned.ToString();
			earningsText.Commit();
			yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
}
