/*
 * Shows LevelController's remaining game time as minutes:seconds, refreshing every half second;
 * the loop ends on disable, or after showing a time of zero or less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerView : MonoBehaviour
{
	const int SECONDSINAMINUTE = 60;

	bool timerIsRunning;
	string minuteString;
	string secondString;
	tk2dTextMesh timeText;
	
	void Start ()
	{
		timeText = GetComponent<tk2dTextMesh>();
		timeText.text = "2:00";
		timeText.Commit();
		CoroutineManager.StartCoroutine(StartTimer());
	}
	
	void OnDisable()
	{
		timerIsRunning = false;
	}

	
	IEnumerator StartTimer ()
	{
		timerIsRunning = true;
		while(timerIsRunning)
		{
			if(LevelController.Instance.gameTimeInSecond <= 0)
				timerIsRunning=false;
			minuteString = (LevelController.Instance.gameTimeInSecond/SECONDSINAMINUTE).ToString();
			// Seconds below 10 get a leading zero: a whole count of 125 seconds gives 2 minutes
			// and 5 seconds, shown as "2:05".
			if(LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE < 10)
				secondString = "0"+(LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE).ToString();
			else
				secondString = (LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE).ToString();

			timeText.text = minuteString+":"+secondString;
			timeText.Commit();
			    yield return new CoroutineManager.WaitForSeconds(0.5f);
		}
	}
}
