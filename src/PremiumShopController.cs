/*
 * Runs the premium shop screen: real-money diamond packs and ad removal, purchase restore,
 * one-time social and rating bonuses, a daily diamond, and a diamond-to-money converter. Store
 * prices arrive asynchronously: Start fills placeholder strings and asks InAppManager for
 * inventory, and OnIAPQueryFinished later writes the real prices. A buy starts in a button handler
 * that opens a confirm popup. The popup's OK reaches OnNotificationAction, which starts the
 * purchase, and OnIAPSuccessful or OnIAPFailed then grants the goods or reports the failure in a
 * result popup. Whenever a popup or the converter opens, disableAllButtons is set and the back
 * button hidden, and both are undone when it closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumShopController : MonoBehaviour {
	
	public GameObject rotatingLight;
	public GameObject converterWindow;
	public GameObject backButton;
	
	public GameObject processingPage;
	public GameObject convertText;
	public GameObject purchasedOverlay;
	
	/// <summary>
	/// Each entry must carry a tk2dButton, because Start assigns every one a view camera.
	/// </summary>
	public GameObject[] shopItems;
	
	/// <summary>
	/// Price labels, one per store product, at slot product enum minus one. UpdateIAPPrice writes
	/// one label per entry of iapItems, so this array needs at least four entries.
	/// </summary>
	public GameObject[] priceTexts;
	/// <summary>
	/// The confirm or result popup that is open, if any. It is reassigned each time one of these
	/// popups is created and tested by OnPhysicalBackPress and both close actions.
	/// </summary>
	private GameObject popupScreen;
	/// <summary>
	/// Holds only the popup opened after a finished restore, so that it has its own close action.
	/// </summary>
	private GameObject popupScreenRestore;
	/// <summary>
	/// While set, the social, bonus, buy, restore and convert handlers ignore presses. Every place
	/// that sets it also hides the back button.
	/// </summary>
	private bool     disableAllButtons;
	
	/// <summary>
	/// Display strings for the four store products, at slot product enum minus one.
	/// </summary>
	private List<string> iapItems;
	
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable. Without that removal a handler
	/// would stay on the EventsManager events after OnBackButtonPress destroys the shop.
	/// </summary>
	private void OnEnable() {
		EventsManager.onNotificationActionE         += OnNotificationAction;
		EventsManager.onIAPSuccessful               += OnIAPSuccessful;
		EventsManager.onIAPFail                     += OnIAPFailed;
		EventsManager.onQueryFinished               += OnIAPQueryFinished;
		EventsManager.onRestoreFail                 += OnPurchaseRestoreFailed;
		EventsManager.onRestoreFinished             += OnPurchaseRestoreFinished;
		EventsManager.onPhysicalBackPressE          += OnPhysicalBackPress;
	}
	
	private void OnDisable() {
		EventsManager.onNotificationActionE         -= OnNotificationAction;
		EventsManager.onIAPSuccessful               -= OnIAPSuccessful;
		EventsManager.onIAPFail                     -= OnIAPFailed;
		EventsManager.onQueryFinished               -= OnIAPQueryFinished;
		EventsManager.onRestoreFail                 -= OnPurchaseRestoreFailed;
		EventsManager.onRestoreFinished             -= OnPurchaseRestoreFinished;
		EventsManager.onPhysicalBackPressE          -= OnPhysicalBackPress;
	}
	
	// Use this for initialization
	void Start () {
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		for (int i=0; i<shopItems.Length; i++) {
			// Start requires an object tagged MainCamera that has a Camera component.
			shopItems[i].GetComponent<tk2dButton>().viewCamera = mainCamera.GetComponent<Camera>();
		}
		
		for (int i=0; i<priceTexts.Length; i++) {
			// Prices start fully transparent, and only OnIAPQueryFinished makes them opaque, so
			// the placeholder strings set below never show.
			priceTexts[i].GetComponent<tk2dTextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);			
		}
		
		if (SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds) {
			// This reflects an ad removal bought earlier. OnIAPSuccessful shows the same overlay
			// when the purchase happens while the shop is open.
			purchasedOverlay.SetActiveRecursively(true);
		} else {
			purchasedOverlay.SetActiveRecursively(false);
		}
		
		// The processing page reopens for purchases and restores, and the converter window reopens
		// through OnConvertDiamond.
		processingPage.SetActiveRecursively(false);
		converterWindow.SetActiveRecursively(false);
		
		// rotating light
		iTween.RotateBy(rotatingLight, iTween.Hash("z", 1.0f, "time" ,30.0f, "looptype", "loop", "easetype", "linear"));

		// localize text
		string toEdit = Localization.instance.Get("popupConvertDiamond").Replace("\\u00A5", "¥");
		// The localized string stores the yen sign and line breaks as literal backslash escapes.
		// This replace and the one above turn them into real characters before the text is
		// committed.
		toEdit = toEdit.Replace("\\n", "\n");
		convertText.GetComponent<tk2dTextMesh>().text = toEdit;
		convertText.GetComponent<tk2dTextMesh>().Commit();
		
		// in app query
		iapItems = new List<string>();
		// Four placeholder entries, one per store product. OnIAPQueryFinished overwrites them by
		// product enum.
		iapItems.Add("0.00");
		iapItems.Add("0.00");
		iapItems.Add("0.00");
		iapItems.Add("0.00");
		UpdateIAPPrice();
		
		// The store is queried on each opening when online and no query is under way; otherwise the
		// prices stay hidden.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (!SingletonMonoBehaviour<InAppManager>.Instance.GetQueryStatus()) {
				SingletonMonoBehaviour<InAppManager>.Instance.TryQueryInventory();
			}			
		}
	}
	
	/* ---------- Menu buttons and interactions ---------- */
	private void UpdateIAPPrice() {
		// Copies iapItems[i] into priceTexts[i] and commits each label so the changed text is
		// applied to its mesh.
		for (int i=0; i<iapItems.Count; i++) {
			priceTexts[i].GetComponent<tk2dTextMesh>().text = iapItems[i];
			priceTexts[i].GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// Receives the action names that this class's handlers attach to popup buttons. The close
	/// actions destroy whichever popups exist and turn input back on. The purchase actions destroy
	/// the confirm popup, start the matching purchase and show the processing page. Input then
	/// stays disabled until the result popup is closed. Example: OnBuyCoins2 maps OK to
	/// purchaseCoins2, which calls TryPurchase(2).
	/// </summary>
	private void OnNotificationAction(string actionName) {
		if (actionName == "closePopup") {
			if (popupScreen) {
				Destroy(popupScreen);
			}	
			if (popupScreenRestore) {
				Destroy(popupScreenRestore);
			}
			backButton.active = true;
			disableAllButtons = false;
		} else if (actionName == "closePopupRestore") {
			if (popupScreen) {
				Destroy(popupScreen);
			}	
			if (popupScreenRestore) {
				Destroy(popupScreenRestore);
			}
			Destroy(popupScreenRestore);
			backButton.active = true;
			disableAllButtons = false;
		} else if (actionName == "purchaseCoins1") {
			Destroy(popupScreen);
			
			SingletonMonoBehaviour<InAppManager>.Instance.TryPurchase(1);
			processingPage.SetActiveRecursively(true);
		} else if (actionName == "purchaseCoins2") {
			Destroy(popupScreen);
			
			SingletonMonoBehaviour<InAppManager>.Instance.TryPurchase(2);
			processingPage.SetActiveRecursively(true);
		} else if (actionName == "purchaseCoins3") {
			Destroy(popupScreen);
			
			SingletonMonoBehaviour<InAppManager>.Instance.TryPurchase(3);
			processingPage.SetActiveRecursively(true);
		} else if (actionName == "removeAds") {
			Destroy(popupScreen);
			
			SingletonMonoBehaviour<InAppManager>.Instance.TryPurchase(4);
			processingPage.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Grants the product by its enum. Enums 1, 2 and 3 add 10, 30 and 50 diamonds, matching the
	/// TryPurchase numbers the confirm popups start. Enum 4 removes ads and shows the overlay, and
	/// enum 5 sets index 6 in two unlock arrays. Any other enum grants nothing but still saves and
	/// shows the success popup.
	/// </summary>
	private void OnIAPSuccessful(string productID, int productEnum) {
		processingPage.SetActiveRecursively(false);
		if (productEnum == 1) {
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(10);
		} else if (productEnum == 2) {
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(30);
		} else if (productEnum == 3) {
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(50);
		} else if (productEnum == 4) {
			SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds = true;
			purchasedOverlay.SetActiveRecursively(true);
		} else if (productEnum == 5) {
			SingletonMonoBehaviour<GameData>.Instance.purchasedResto[6] = true;
			SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[6] = true;
		}
		
		SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
				
		Vector3 position = new Vector3(0, 0, -5);
		GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
		// The result popup takes the popupScreen slot. Its OK sends closePopup, which is the first
		// point that turns input back on after the confirm step.
		popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add("OK", "closePopup");
		EventsManager.OnNotification(Localization.instance.Get("popupIAPSuccess"), actions);		
	}
	
	/// <summary>
	/// A failed restore reuses popupScreen and closePopup, unlike the finished restore below.
	/// </summary>
	private void OnPurchaseRestoreFailed(string message) {
		processingPage.SetActiveRecursively(false);
		Vector3 position = new Vector3(0, 0, -5);
		GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add("OK", "closePopup");
		EventsManager.OnNotification(Localization.instance.Get("popupRestoreFailed"), actions);
	}
	
	private void OnPurchaseRestoreFinished(string message) {
		processingPage.SetActiveRecursively(false);
		Vector3 position = new Vector3(0, 0, -5);
		GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
		// Both close actions destroy both popup fields, so either action name would close this
		// popup.
		popupScreenRestore = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add("OK", "closePopupRestore");
		EventsManager.OnNotification(Localization.instance.Get("popupRestoreFinished"), actions);
	}
	
	/// <summary>
	/// Nothing is granted. The failure popup's OK sends closePopup, which restores the back button
	/// and input.
	/// </summary>
	private void OnIAPFailed(string errorMessage) {
		processingPage.SetActiveRecursively(false);
		Vector3 position = new Vector3(0, 0, -5);
		GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
		
		Dictionary<string, string> actions = new Dictionary<string, string>();
		actions.Add("OK", "closePopup");
		EventsManager.OnNotification(Localization.instance.Get("popupIAPFailed"), actions);
	}
	
	/// <summary>
	/// Makes every price label opaque, then writes the formatted prices of the first four products
	/// into iapItems at productEnum minus one and pushes them to the labels. Example: a product
	/// with enum 3 lands in slot 2, and so in priceTexts[2], wherever it sits in the array.
	/// </summary>
	private void OnIAPQueryFinished(InAppPurchase.IAPProduct[] products) {
		Debug.Log("iap query finished");
		// show the IAP text
		for (int i=0; i<priceTexts.Length; i++) {
			priceTexts[i].GetComponent<tk2dTextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);			
		}

		for (int i=0; i<4; i++) {
			Debug.Log(products[i].formattedPrice);
			iapItems[products[i].productEnum-1] = products[i].formattedPrice;
		}
		
		UpdateIAPPrice();
	}
	
	private void OnPhysicalBackPress() {
		// With either popup open the back key closes the popup; while a purchase or restore is
		// processing it does nothing; otherwise it closes the shop.
		if (popupScreen || popupScreenRestore) {
			// closePopup destroys both popup fields, so this also closes the restore popup.
			OnNotificationAction("closePopup");
		} else if (!processingPage.active) {
			OnBackButtonPress();
		}
	}
	
	/* ---------- UI Button Functions ---------- */
	private void OnFacebookPress() {
		// Grants one diamond on the first press only, recorded in hasReceivedFBBonus and saved at
		// once. The link opens on every press, so later presses only open the page.
		if (!disableAllButtons) {
			if (!SingletonMonoBehaviour<GameData>.Instance.hasReceivedFBBonus) {
				SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
				Vector3 position = new Vector3(0, 0, -5);
				GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> actions = new Dictionary<string, string>();
				actions.Add("Close", "closePopup");
				EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), actions);
				backButton.active = false;
				disableAllButtons = true;
				
				SingletonMonoBehaviour<GameData>.Instance.hasReceivedFBBonus = true;
				SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			}
			Application.OpenURL("https://www.facebook.com/SampleStudio");
		}
	}
	
	/// <summary>
	/// Same flow as the Facebook handler, with its own flag: one diamond on the first press, and
	/// the profile link on every press.
	/// </summary>
	private void OnTwitterPress() {
		if (!disableAllButtons) {
			if (!SingletonMonoBehaviour<GameData>.Instance.hasReceivedTwitterBonus) {
				SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
				Vector3 position = new Vector3(0, 0, -5);
				GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> actions = new Dictionary<string, string>();
				actions.Add("Close", "closePopup");
				EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), actions);
				backButton.active = false;
				disableAllButtons = true;
				
				SingletonMonoBehaviour<GameData>.Instance.hasReceivedTwitterBonus = true;
				SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			}			
			Application.OpenURL("https://twitter.com/SampleStudio");
		}
	}
	
	private void OnRatePress() {
		if (!disableAllButtons) {
			// Unlike the social handlers, the store page opens before the bonus check. The
			// one-time diamond and its popup follow on the first press only.
			Application.OpenURL("market://details?id=com.example.app");
			if (!SingletonMonoBehaviour<GameData>.Instance.hasReceivedRateBonus) {
				SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
				Vector3 position = new Vector3(0, 0, -5);
				GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
				
				Dictionary<string, string> actions = new Dictionary<string, string>();
				actions.Add("Close", "closePopup");
				EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), actions);
				backButton.active = false;
				disableAllButtons = true;
                SingletonMonoBehaviour<GameData>.Instance.hasReceivedRateBonus = true;
				SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			}
		}
	}
	
	private void OnDailyBonusPress() {
		if (!disableAllButtons) {
			// The first claim ever grants a gem with no popup and records the day. Later claims
			// compare DayOfYear, so the same calendar day in another year still counts as "today".
			if (SingletonMonoBehaviour<GameData>.Instance.hasReceivedDailyBonus) {
				// Example: the last claim was recorded on day 45. A press on day 46 grants a gem
				// and records 46, and a second press that day finds 46 equal to 46 and shows the
				// unavailable popup.
				if (SingletonMonoBehaviour<GameData>.Instance.lastDayReceivedDailyBonus != System.DateTime.Now.DayOfYear) {
					SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
					SingletonMonoBehaviour<GameData>.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear;
					Vector3 position = new Vector3(0, 0, -5);
					GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
					popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
					
					Dictionary<string, string> actions = new Dictionary<string, string>();
					actions.Add("Close", "closePopup");
					EventsManager.OnNotification(Localization.instance.Get("popupReceiveBonusDiamond"), actions);
					backButton.active = false;
					disableAllButtons = true;
				} else {
					// inform player to come back tomorrow
					Vector3 position = new Vector3(0, 0, -5);
					GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
					popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
					
					Dictionary<string, string> actions = new Dictionary<string, string>();
					actions.Add("Close", "closePopup");
					EventsManager.OnNotification(Localization.instance.Get("popupBonusDiamondUnavailable"), actions);
					backButton.active = false;
					disableAllButtons = true;
				}
			} else {
				SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
				SingletonMonoBehaviour<GameData>.Instance.lastDayReceivedDailyBonus = System.DateTime.Now.DayOfYear;
			}
			
			// These two lines run on every branch, including the come-back-tomorrow branch, so
			// each press saves progress.
			SingletonMonoBehaviour<GameData>.Instance.hasReceivedDailyBonus = true;
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
		}
	}
	
	/// <summary>
	/// Opens a confirm popup whose OK sends purchaseCoins1 and whose Close sends closePopup. The
	/// purchase itself starts only in OnNotificationAction. The localized confirm text has its
	/// literal \n escapes turned into line breaks and its [xxx] marker replaced by the product's
	/// localized name.
	/// </summary>
	private void OnBuyCoins1() {
		if (!disableAllButtons) {
			Vector3 position = new Vector3(0, 0, -5);
			GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
			
			Dictionary<string, string> actions = new Dictionary<string, string>();
			actions.Add("OK", "purchaseCoins1");
			actions.Add("Close", "closePopup");
			
			string toEdit = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
			toEdit = toEdit.Replace("[xxx]", Localization.instance.Get("PremiumInApp1"));
			
			EventsManager.OnNotification(toEdit, actions);
			
			backButton.active = false;
			disableAllButtons = true;
			
			// This analytics event fires when the confirm popup opens, whether or not a purchase
			// follows.
			EventsManager.OnAnalyticsCheckIAP("10 Diamonds");
		}
	}
	
	/// <summary>
	/// Same confirm flow as OnBuyCoins1, for product 2.
	/// </summary>
	private void OnBuyCoins2() {
		if (!disableAllButtons) {
			Vector3 position = new Vector3(0, 0, -5);
			GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
			
			Dictionary<string, string> actions = new Dictionary<string, string>();
			actions.Add("OK", "purchaseCoins2");
			actions.Add("Close", "closePopup");
			
			string toEdit = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
			toEdit = toEdit.Replace("[xxx]", Localization.instance.Get("PremiumInApp2"));
			EventsManager.OnNotification(toEdit, actions);
			
			backButton.active = false;
			disableAllButtons = true;
			
			EventsManager.OnAnalyticsCheckIAP("30 Diamonds");
		}
	}
	
	/// <summary>
	/// Same confirm flow as OnBuyCoins1, for product 3.
	/// </summary>
	private void OnBuyCoins3() {
		if (!disableAllButtons) {
			Vector3 position = new Vector3(0, 0, -5);
			GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
			
			Dictionary<string, string> actions = new Dictionary<string, string>();
			actions.Add("OK", "purchaseCoins3");
			actions.Add("Close", "closePopup");
			
			string toEdit = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
			toEdit = toEdit.Replace("[xxx]", Localization.instance.Get("PremiumInApp3"));
			EventsManager.OnNotification(toEdit, actions);
			
			backButton.active = false;
			disableAllButtons = true;
			
			EventsManager.OnAnalyticsCheckIAP("50 Diamonds");
		}
	}
	
	private void OnRemoveAds() {
		// Presses are ignored once ads are removed, so this product cannot be confirmed again from
		// this screen.
		if (!disableAllButtons && !SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds) {
			Vector3 position = new Vector3(0, 0, -5);
			GameObject obj = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(obj, position, gameObject.transform.rotation) as GameObject;
			
			Dictionary<string, string> actions = new Dictionary<string, string>();
			actions.Add("OK", "removeAds");
			actions.Add("Close", "closePopup");
			
			string toEdit = Localization.instance.Get("popupConfirm").Replace("\\n", "\n");
			toEdit = toEdit.Replace("[xxx]", Localization.instance.Get("PremiumRemoveAds"));
			EventsManager.OnNotification(toEdit, actions);
			
			backButton.active = false;
			disableAllButtons = true;
			
			EventsManager.OnAnalyticsCheckIAP("Remove Ads");
		}
	}
	
	/// <summary>
	/// Starts a restore with no confirm step. Input stays disabled until OnPurchaseRestoreFinished
	/// or OnPurchaseRestoreFailed opens a popup and that popup's close action runs.
	/// </summary>
	private void OnRestorePurchase() {
		if (!disableAllButtons) {
			Debug.Log("restoring purchase");
			SingletonMonoBehaviour<InAppManager>.Instance.TryRestorePurchase();
			disableAllButtons = true;
			backButton.active = false;
			processingPage.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Opens the converter and raises OnUpdateWealth. The other shop buttons stay off until
	/// OnNoConvert runs.
	/// </summary>
	private void OnConvertDiamond() {
		if (!disableAllButtons) {
			backButton.active = false;
			converterWindow.SetActiveRecursively(true);
			EventsManager.OnUpdateWealth();
			disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Each press trades one diamond for 10000 money and saves. With no diamonds, only the error
	/// sound plays. Example: with 2 diamonds, three presses leave 0 diamonds, add 20000 money and
	/// end with the wrong sound.
	/// </summary>
	private void OnYesConvert() {
		if (SingletonMonoBehaviour<GameData>.Instance.diamond > 0) {
			AudioController.Play("money");
			SingletonMonoBehaviour<GameData>.Instance.diamond--;
			SingletonMonoBehaviour<GameData>.Instance.money += 10000;
			EventsManager.OnUpdateWealth();
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
		} else {
			AudioController.Play("wrong_sound");
		}
	}
	
	/// <summary>
	/// Closes the converter, shows the back button again and re-enables the shop buttons.
	/// </summary>
	private void OnNoConvert() {
		converterWindow.SetActiveRecursively(false);
		backButton.active = true;
		disableAllButtons = false;
	}
	
	/// <summary>
	/// Destroying the shop runs OnDisable, which removes every event subscription made in OnEnable.
	/// </summary>
	private void OnBackButtonPress() {
		AudioController.Play("button_back");
		EventsManager.OnPremiumShopClose();
		Destroy(gameObject);
	}
}
