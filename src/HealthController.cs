/*
 * Drives the reputation HUD from a coroutine that runs every 0.1 seconds. It scales the bar to
 * LevelController's reputation and plays a heart animation when the bar grows. It also sets
 * repStarAcquired and the star-bar sprite based on a per-chapter threshold. From chapter 5 on,
 * FixedUpdate drains reputation about once a second after the game starts.
 */
using System.Collections;
using UnityEngine;

public class HealthController : SingletonMonoBehaviour<HealthController>
{
	public GameObject repBar;
	public GameObject repBarCover;
	public GameObject repChangeAnim;
	public GameObject starBar;
	public GameObject goalText;
	bool checkIsRunning;
	float currentRep;
	float lastUpdate;
	float depletionRate = 0.1f;

	void Start ()
	{
		CoroutineManager.StartCoroutine(CheckRep());
		if(LevelData.Instance.chapter==0)
			currentRep = 1;
		else
			currentRep = 0.5f;
		goalText.GetComponent<tk2dTextMesh>().text = LevelData.Instance.levelProfitRequirement[LevelData.Instance.levelIndex].ToString();
		goalText.GetComponent<tk2dTextMesh>().Commit();
		lastUpdate = Time.time;
	}
	
	void FixedUpdate ()
	{
		if((Time.time-lastUpdate)>1f && LevelData.Instance.chapter>4 && LevelController.Instance.gameIsStarted)
		{
			// The drain grows with the level: at level 3, each tick removes 0.1*3 = 0.3
			// reputation.
			LevelController.Instance.reputation-=depletionRate*LevelData.Instance.level;
			lastUpdate=Time.time;
		}
	}
	
	void OnDisable()
	{
		checkIsRunning = false;
	}
	
	IEnumerator CheckRep ()
	{
		checkIsRunning = true;
		while(checkIsRunning)
		{
			if(LevelController.Instance.reputation<=0f)
			{
				checkIsRunning=false;
			}
			// Reputation runs from 0 to 100 and maps to an x-scale of 0 to 1, so 50 gives 0.5;
			// currentRep holds the previous pass's scale.
			repBar.transform.localScale = new Vector3(LevelController.Instance.reputation/100f, 1, 1);
			if(repBar.transform.localScale.x>currentRep)
			{
				repChangeAnim.active=true;
				repChangeAnim.GetComponent<tk2dAnimatedSprite>().Play("heart_up");
				repChangeAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = DoneCompleteDelegate;
			}
			currentRep = repBar.transform.localScale.x;
			// The star needs reputation within singleBarLength of 100 for the chapter: with a
			// length of 20, anything above 80 earns it.
			if(LevelController.Instance.reputation > 100f-LevelData.Instance.singleBarLength[LevelData.Instance.chapter])
			{
				LevelController.Instance.repStarAcquired=true;
				starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("star-bar");
			}
			else
			{
				LevelController.Instance.repStarAcquired=false;
				starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("star-bar2");
			}
			
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}
	
	void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		repChangeAnim.active=false;
	}
}
