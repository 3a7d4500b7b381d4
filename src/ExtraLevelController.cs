/*
 * Runs the dialog for the two extra chapters, 5 and 6. Chapter 5 opens free once chapter 4 is
 * unlocked, while chapter 6 must be bought through InAppManager. Locked choices raise a
 * notification popup whose buttons map labels to action names, and those names come back through
 * OnNotificationAction. popupIsShowing blocks the chapter buttons, the close button and the back
 * key while a popup or purchase is pending. Store events fill in the chapter 6 price and report
 * purchase results, each result ending in a new popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraLevelController : MonoBehaviour {

	public GameObject levelNY;
	public GameObject levelSG;
	public GameObject closeButton;
	public GameObject levelNYprice;
	public GameObject processingPage;
	
	private GameObject levelPrefab;
	
	private GameObject popupScreen;
	/// <summary>
	/// Set whenever a popup is created and cleared only by the closePopup action, so it also stays
	/// set between choosing to buy and the purchase result.
	/// </summary>
	private bool popupIsShowing = false;
	
	void OnEnable() {
		EventsManager.onNotificationActionE += OnNotificationAction;
		
		EventsManager.onQueryFinished += OnIAPQueryFinished;	
		EventsManager.onIAPSuccessful += OnIAPSuccessful;
		EventsManager.onIAPFail += OnIAPFailed;
		
		EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}
	
	void OnDisable() {
		EventsManager.onNotificationActionE -= OnNotificationAction;
		
		EventsManager.onQueryFinished -= OnIAPQueryFinished;	
		EventsManager.onIAPSuccessful -= OnIAPSuccessful;
		EventsManager.onIAPFail -= OnIAPFailed;
		
		EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}
	
	// Use this for initialization
	void Start () {
		processingPage.SetActiveRecursively(false);
		
		// Loaded before the shop checks below, because OnSGPress and OnNYPress instantiate this
		// prefab.
		levelPrefab = Resources.Load("WorldMap/LevelDialog") as GameObject;
		
		levelNY.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		levelSG.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		closeButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		
		// The price stays hidden until a store query reports it in OnIAPQueryFinished.
		levelNYprice.active = false;
		
		// Queries the store when online and no query is under way, so the price is fetched on
		// each opening.
		if (Application.internetReachability != NetworkReachability.NotReachable && InAppManager.Instance.GetQueryStatus() == false)
		{
			InAppManager.Instance.TryQueryInventory();
		}						
		
		// When the level shop was requested for chapter 5 or 6, the dialog skips the choice and
		// acts as if that chapter's button was pressed.
		if (LevelData.Instance.goToLevelShop && LevelData.Instance.chapter == 5) 
		{
			OnSGPress();
		}	
		
		if (LevelData.Instance.goToLevelShop && LevelData.Instance.chapter == 6) 
		{
			OnNYPress();
		}	
	}
	
	void OnDialogClose() {
		if (!popupIsShowing)
		{
			AudioController.Play("button_back");
			EventsManager.OnLevelDialogClose();
			Destroy(gameObject);
		}
	}
	
	void OnSGPress() {
		if (!popupIsShowing) 
		{
			AudioController.Play("button_next");
			
			// Chapter 5 opens free once chapter 4 is unlocked, and is marked unlocked and its
			// restaurant owned here but not saved.
			if (GameData.Instance.unlockedChapters[4])
			{
				GameData.Instance.unlockedChapters[5] = true; 
				GameData.Instance.purchasedResto[5] = true;
				
				LevelData.Instance.chapter = 5;
				Vector3 levelLocation = new Vector3(0, 25, 100);
				GameObject levelObj = Instantiate(levelPrefab, levelLocation, gameObject.transform.rotation) as GameObject;
							
				Destroy(gameObject);
			}
			else
			{			
				Vector3 popupLocation = new Vector3(0, 25, 50);
				GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(popupPrefab, popupLocation, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
				// Each key is a popup button label and each value is the action name passed back
				// to OnNotificationAction.
				buttonDictionary.Add("OK", "closePopup");
				
				EventsManager.OnNotification(Localization.instance.Get("SgpLocked"), buttonDictionary);
				
				popupIsShowing = true;
			}
		}
	}
	
	void OnNYPress() {
		if (!popupIsShowing) 
		{
			if (GameData.Instance.unlockedChapters[6])
			{
				AudioController.Play("button_next");

				LevelData.Instance.chapter = 6;
				Vector3 levelLocation = new Vector3(0, 25, 100);
				GameObject levelObj = Instantiate(levelPrefab, levelLocation, gameObject.transform.rotation) as GameObject;

				Destroy(gameObject);
			}
			else 
			{
				AudioController.Play("button_next");
				Vector3 popupLocation = new Vector3(0, 25, 50);
				GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(popupPrefab, popupLocation, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
				buttonDictionary.Add("OK", "purchaseNewYork");
				buttonDictionary.Add("Close", "closePopup");
				
				// The localized text holds literal backslash-n sequences, turned into real line
				// breaks here, and a [xxx] placeholder that is filled with the PremiumNewYork
				// string.
				string lang = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
				lang = lang.Replace("[xxx]", Localization.instance.Get("PremiumNewYork"));  
				
				popupIsShowing = true;
				
				EventsManager.OnNotification(lang, buttonDictionary);
			}
		}
	}
	
	void OnPhysicalBackPress() {
		if (popupIsShowing) 
		{
			// The back key closes an open popup first, and closes the dialog only when no popup is
			// showing.
			OnNotificationAction("closePopup");
		}
		else 
		{
			OnDialogClose();
		}
	}
	
	void OnNotificationAction(string actionName) {
		switch (actionName)
		{
			case "closePopup":
				if (popupScreen)
				{
					Destroy(popupScreen);
				}
				popupIsShowing = false;
				break;
			// The popup is destroyed, but popupIsShowing stays true and the processing page stays
			// shown until OnIAPSuccessful or OnIAPFailed runs.
			case "purchaseNewYork":
				if (popupScreen)
				{
					Destroy(popupScreen);
				}
				
				// Product enum 5 is the chapter 6 purchase, matching the check in OnIAPSuccessful.
				InAppManager.Instance.TryPurchase(5);
				processingPage.SetActiveRecursively(true);
				break;
			default:
				break;
		}
	}
	
	void OnIAPQueryFinished(InAppPurchase.IAPProduct[] products) {	
		Debug.Log ("iap query worldmap finished");
				
		// Index 4 of the product array holds the chapter 6 price, so the query must return at
		// least five products.
		Debug.Log("new york " + products[4].formattedPrice);
		
		levelNYprice.SetActiveRecursively(true);
		
		levelNYprice.GetComponent<tk2dTextMesh>().text = products[4].formattedPrice;
		levelNYprice.GetComponent<tk2dTextMesh>().Commit();			
	}
	
	void OnIAPSuccessful(string productID, int productEnum) {
		processingPage.SetActiveRecursively(false);
		
		if (productEnum == 5) 	
		{
			GameData.Instance.unlockedChapters[6] = true;
			GameData.Instance.purchasedResto[6] = true;
		}
		
		// Progress is saved after any successful purchase, while only product 5 changes chapter
		// data here.
		GameData.Instance.SaveProgress();
		
		Vector3 popupLocation = new Vector3(0, 25, 90);
		GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(popupPrefab, popupLocation, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		buttonDictionary.Add("OK", "closePopup");
		
		popupIsShowing = true;
		EventsManager.OnNotification(Localization.instance.Get("popupIAPSuccess"), buttonDictionary);
	}
	
	void OnIAPFailed(string errorMessage) {
		// Failure only hides the processing page and shows a message; no game data changes.
		processingPage.SetActiveRecursively(false);
		
		Vector3 popupLocation = new Vector3(0, 25, 90);
		GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(popupPrefab, popupLocation, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		buttonDictionary.Add("OK", "closePopup");
		
		popupIsShowing = true;
		EventsManager.OnNotification(Localization.instance.Get("popupIAPFailed"), buttonDictionary);
	}
	
}
