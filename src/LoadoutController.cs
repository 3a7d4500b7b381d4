/*
 * Drives the pre-level loadout screen. Start fills the title and objective texts from LevelData
 * and hides every selector. Three toggle methods buy or refund a boost by flipping a
 * LevelController flag, showing or hiding its selector and moving the price through GameData. Each
 * toggle charges on enable and gives back the same amount on disable, so switching costs nothing
 * in the end, and every call ends with a wealth update.
 */
using System;
using UnityEngine;

public class LoadoutController : MonoBehaviour {
	private const int OCHAINDEX = 0;
	private const int REPINDEX = 1;
	private const int COININDEX = 2;
	
	public GameObject[] selectors;
	
	public GameObject titleText;
	public GameObject objectiveText3;
	public GameObject objectiveText1;
	
	// Use this for initialization
	void Start () {
		string titleString = Localization.instance.Get("LoadoutTitle");
		// Chapter is shown one-based while level is shown as stored, so chapter 0 reads as 1.
		titleString = titleString.Replace("(chapter)", (LevelData.Instance.chapter+1).ToString());
		titleString = titleString.Replace("(day)", (LevelData.Instance.level).ToString());
		
		titleText.GetComponent<tk2dTextMesh>().text = titleString;
		titleText.GetComponent<tk2dTextMesh>().Commit();
		
		string minutes = "2";
		// Only chapter 6 gets a three-minute objective; every other chapter says two.
		if(LevelData.Instance.chapter == 6) minutes = "3";
		objectiveText1.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("Objective1").Replace("(time)", minutes);
		objectiveText1.GetComponent<tk2dTextMesh>().Commit();
		
		objectiveText3.GetComponent<tk2dTextMesh>().text = 
			Localization.instance.Get("Objective3")
			.Replace("(goal)", (LevelData.Instance.levelProfitRequirement[LevelData.Instance.levelIndex]).ToString());
		objectiveText3.GetComponent<tk2dTextMesh>().Commit();
		
		for (int x=0;x<selectors.Length;x++){
			selectors[x].active = false;
		}
	}
	
	/// <summary>
	/// Costs one diamond; with fewer than one diamond only the wrong sound plays and nothing else
	/// changes.
	/// </summary>
	void ToggleOchaBoost(){
		if(!LevelController.Instance.ochaBoostEnabled){
			if(GameData.Instance.diamond < 1){
				AudioController.Play("wrong_sound");
			}else{
				AudioController.Play("button_select");
				LevelController.Instance.ochaBoostEnabled = true;
				selectors[OCHAINDEX].active = true;
				GameData.Instance.AddDiamond(-1);
			}
		}else if (LevelController.Instance.ochaBoostEnabled){
			AudioController.Play("button_select");
			LevelController.Instance.ochaBoostEnabled = false;
			selectors[OCHAINDEX].active = false;
			GameData.Instance.AddDiamond(1);
		}
		
		// Raised on every path, including a refused purchase, so wealth displays refresh after
		// each press.
		EventsManager.OnUpdateWealth();
	}
	
	void ToggleRepBoost(){
		if(!LevelController.Instance.repBoostEnabled){
			// Rep boost is paid in money rather than diamonds, so 4999 money is refused and 5000
			// is enough.
			if(GameData.Instance.money < 5000){
				AudioController.Play("wrong_sound");
			}else{
				AudioController.Play("button_select");
				LevelController.Instance.repBoostEnabled = true;
				selectors[REPINDEX].active = true;
				GameData.Instance.AddMoney(-5000);
			}
		}else if (LevelController.Instance.repBoostEnabled){
			AudioController.Play("button_select");
			LevelController.Instance.repBoostEnabled = false;
			selectors[REPINDEX].active = false;
			GameData.Instance.AddMoney(5000);
		}
		
		EventsManager.OnUpdateWealth();
	}
	
	void ToggleCoinBoost(){
		if(!LevelController.Instance.coinBoostEnabled){
			// Coin boost takes two diamonds, so a single diamond is not enough.
			if(GameData.Instance.diamond < 2){
				AudioController.Play("wrong_sound");
			}else{
				AudioController.Play("button_select");
				LevelController.Instance.coinBoostEnabled = true;
				selectors[COININDEX].active = true;
				GameData.Instance.AddDiamond(-2);
			}
		}else if (LevelController.Instance.coinBoostEnabled){
			AudioController.Play("button_select");
			LevelController.Instance.coinBoostEnabled = false;
			selectors[COININDEX].active = false;
			GameData.Instance.AddDiamond(2);
		}
		
		EventsManager.OnUpdateWealth();
	}
}
