/*
 * Shows the player's diamonds and yen from GameData, set at start and refreshed on each
 * wealth-update event.
 */
using UnityEngine;

public class WealthIndicatorController : MonoBehaviour {
	
	public GameObject diamondText;	
	public GameObject moneyText;
	
	private bool updateAmountIsRunning = false;
	
	void OnEnable() {
		EventsManager.onUpdateWealthE += UpdateWealth	;	
	}
	
	void OnDisable() {
		EventsManager.onUpdateWealthE -= UpdateWealth;
	}
	
	void Start() {
		diamondText.GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();
		diamondText.GetComponent<tk2dTextMesh>().Commit();
		
		// The yen sign is prepended here and stripped again in UpdateWealth.
		moneyText.GetComponent<tk2dTextMesh>().text = "¥" + GameData.Instance.money.ToString();
		moneyText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void UpdateWealth() {
		// The displayed numbers are read back from the labels, and Substring(1) drops the yen
		// sign. Both labels must therefore hold plain integers, or int.Parse throws.
		string moneyDisplay = moneyText.GetComponent<tk2dTextMesh>().text.Substring(1);
		int displayingMoney = int.Parse(moneyDisplay);
		int displayingDiamond = int.Parse(diamondText.GetComponent<tk2dTextMesh>().text);
		
		// In every branch, the displayed values end up equal to GameData's money and diamonds.
		if (displayingMoney == GameData.Instance.money && displayingDiamond == GameData.Instance.diamond)
		{
			updateAmountIsRunning = false;
		}
		else 
		{
			if (displayingMoney > GameData.Instance.money)
			{
				displayingMoney = GameData.Instance.money;
			}
			else if (displayingMoney < GameData.Instance.money)
			{
				displayingMoney = GameData.Instance.money;
			}
			
			if (displayingDiamond > GameData.Instance.diamond)
			{
				displayingDiamond = GameData.Instance.diamond;
			}
			else if (displayingDiamond < GameData.Instance.diamond)
			{
				displayingDiamond = GameData.Instance.diamond;
			}
		}
		
		diamondText.GetComponent<tk2dTextMesh>().text = displayingDiamond.ToString();
		diamondText.GetComponent<tk2dTextMesh>().Commit();
		
		moneyText.GetComponent<tk2dTextMesh>().text = "¥" + displayingMoney.ToString();
		moneyText.GetComponent<tk2dTextMesh>().Commit();
	}
}
