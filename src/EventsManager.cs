/*
 * Non-gameplay signals use the same static event pattern as the gameplay part of EventsManager: a
 * delegate type, a static event, and a static raise method that invokes subscribers only when at
 * least one exists. These signals cover the hardware back press, analytics reports, in-app
 * purchase results, notifications, the photobook, profiles, the level shop, tutorials and
 * recycling. Arrays, strings and dictionaries are handed to every handler by reference, so a
 * change one handler makes to an array or dictionary is seen by the handlers after it. A static
 * event keeps each subscriber's target alive and keeps calling it, so subscribers have to remove
 * themselves with -= before they are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using InAppPurchase;

public partial class EventsManager : MonoBehaviour {

	public delegate void PhysicalBackHandler();
	public static event PhysicalBackHandler onPhysicalBackPressE;
	/// <summary>
	/// Every subscriber receives each back press, because nothing here chooses one screen over
	/// another, so each handler has to decide for itself whether the press applies to it.
	/// </summary>
	public static void OnPhysicalBackPress() {
		if (onPhysicalBackPressE != null) {
			onPhysicalBackPressE();
		}
	}

	public delegate void AnalyticsCheckProfitHandler(int chapter, int day, int profit);
	public static event AnalyticsCheckProfitHandler onAnalyticsCheckProfitE;
	/// <summary>
	/// chapter, day and profit reach handlers exactly as given, and the raise method adds nothing,
	/// so any analytics payload is built by the subscriber from these three ints.
	/// </summary>
	public static void OnAnalyticsCheckProfit (int chapter, int day, int profit) {
		if (onAnalyticsCheckProfitE != null) {
			onAnalyticsCheckProfitE(chapter, day, profit);
		}
	}

	public delegate void AnalyticsCheckStarGainedHandler(int chapter, int day, int star);
	public static event AnalyticsCheckStarGainedHandler onAnalyticsCheckStarE;
	public static void OnAnalyticsCheckStar (int chapter, int day, int star) {
		if (onAnalyticsCheckStarE != null) {
			onAnalyticsCheckStarE(chapter, day, star);
		}
	}

	public delegate void AnalyticsCheckUpgradePurchaseHandler(int chapter, int day, string upgradeName);
	public static event AnalyticsCheckUpgradePurchaseHandler onAnalyticsCheckUpgradePurchaseE;
	/// <summary>
	/// upgradeName is the only text in this report, and an empty or null name is passed through
	/// unchanged.
	/// </summary>
	public static void OnAnalyticsCheckUpgrade (int chapter, int day, string upgradeName) {
		if (onAnalyticsCheckUpgradePurchaseE != null) {
			onAnalyticsCheckUpgradePurchaseE(chapter, day, upgradeName);
		}
	}

	public delegate void AnalyticsCheckIAPPurchaseHandler(string iapName);
	public static event AnalyticsCheckIAPPurchaseHandler onAnalyticsCheckIAPPurchaseE;
	public static void OnAnalyticsCheckIAP (string iapName) {
		if (onAnalyticsCheckIAPPurchaseE != null) {
			onAnalyticsCheckIAPPurchaseE(iapName);
		}
	}

	public delegate void AnalyticsCheckGameoverAmountHandler(int chapter, int day, int gameover);
	public static event AnalyticsCheckGameoverAmountHandler onAnalyticsCheckGameoverAmountE;
	public static void OnAnalyticsCheckGameover (int chapter, int day, int gameover) {
		if (onAnalyticsCheckGameoverAmountE != null) {
			onAnalyticsCheckGameoverAmountE(chapter, day, gameover);
		}
	}

	public delegate void AnalyticsCheckDownloadLinkHandler(string selectedLink);
	public static event AnalyticsCheckDownloadLinkHandler onAnalyticsCheckDownloadLinkE;
	/// <summary>
	/// The parameter is named selectedGame here but selectedLink in the delegate, so handlers
	/// receive the same string under the delegate's name.
	/// </summary>
	public static void OnAnalyticsCheckDownload (string selectedGame) {
		if (onAnalyticsCheckDownloadLinkE != null) {
			onAnalyticsCheckDownloadLinkE(selectedGame);
		}
	}

	public delegate void AnalyticsCheckCharacterGender(string charGender);
	public static event AnalyticsCheckCharacterGender onAnalyticsCheckCharacterGenderE;
	public static void OnAnalyticsCheckCharacterGender (string charGender) {
		if (onAnalyticsCheckCharacterGenderE != null) {
			onAnalyticsCheckCharacterGenderE(charGender);
		}
	}

	/// <summary>
	/// All handlers share one products array reference, so an element changed by one handler is
	/// what the next handler sees.
	/// </summary>
	public delegate void IAPQueryHandler(InAppPurchase.IAPProduct[] products);
	public static event IAPQueryHandler onQueryFinished;
	/// <summary>
	/// QueryInventory only raises onQueryFinished with results the caller already has, so calling
	/// it reports a finished query and does not start one.
	/// </summary>
	public static void QueryInventory(InAppPurchase.IAPProduct[] products)
	{
		if (onQueryFinished != null)
		{
			onQueryFinished(products);
		}
	}

	public delegate void IAPSuccessfulHandler(string productID, int productEnum);
	public static event IAPSuccessfulHandler onIAPSuccessful;
	/// <summary>
	/// productID and productEnum are forwarded together unchanged, and the int is not checked
	/// against the string here.
	/// </summary>
	public static void IAPSuccessful(string productID, int productEnum)
	{
		if (onIAPSuccessful != null)
		{
			onIAPSuccessful(productID, productEnum);
		}
	}

	public delegate void IAPFailHandler(string errorMessage);
	public static event IAPFailHandler onIAPFail;
	/// <summary>
	/// Unlike IAPSuccessful, the failure signal carries only an error message, so handlers cannot
	/// tell from this event which product failed.
	/// </summary>
	public static void IAPFail(string errorMessage)
	{
		if (onIAPFail != null)
		{
			onIAPFail(errorMessage);
		}
	}

	public delegate void IAPRestoreFinishedHandler(string message);
	public static event IAPRestoreFinishedHandler onRestoreFinished;
	/// <summary>
	/// A restore that succeeds raises this event, and one that fails raises onRestoreFail, so code
	/// waiting on a restore has to subscribe to both events to learn how it ended.
	/// </summary>
	public static void RestoreFinished(string message)
	{
		if (onRestoreFinished != null)
		{
			onRestoreFinished(message);
		}
	}

	public delegate void IAPRestoreFailHandler(string message);
	public static event IAPRestoreFailHandler onRestoreFail;
	public static void RestoreFail(string message)
	{
		if (onRestoreFail != null)
		{
			onRestoreFail(message);
		}
	}

	public delegate void NotificationHandler(string text, Dictionary<string, string> notifParams);
	public static event NotificationHandler onNotificationE;
	/// <summary>
	/// notifParams is the caller's own Dictionary instance, so a handler that adds or removes keys
	/// changes it for later handlers and for the caller.
	/// </summary>
	public static void OnNotification(string text, Dictionary<string, string> notifParams) {
		if (onNotificationE != null) {
			onNotificationE(text, notifParams);
		}
	}

	public delegate void NotificationActionHandler(string actionName);
	public static event NotificationActionHandler onNotificationActionE;
	public static void OnNotificationAction(string actionName) {
		if (onNotificationActionE != null) {
			onNotificationActionE(actionName);
		}
	}

	public delegate void ReturnFromPauseHandler();
	public static event ReturnFromPauseHandler onReturnFromPauseE;
	public static void OnReturnFromPause() {
		if (onReturnFromPauseE != null) {
			onReturnFromPauseE();
		}
	}

	public delegate void ClearPhotobookSelectionHandler();
	public static event ClearPhotobookSelectionHandler onClearPhotobookSelectionE;
	public static void ClearPhotobookSelection()
	{
		if (onClearPhotobookSelectionE != null) {
			onClearPhotobookSelectionE();
		}
	}

	public delegate void PhotobookSelectionHandler(string categoryName);
	public static event PhotobookSelectionHandler onPhotobookSelectionE;
	public static void OnPhotobookSelection(string categoryName)
	{
		if (onPhotobookSelectionE != null) {
			onPhotobookSelectionE(categoryName);
		}
	}

	public delegate void ProfileChooseHandler(int index);
	public static event ProfileChooseHandler onChooseProfileE;
	/// <summary>
	/// index is forwarded as given, and no range check against any profile list happens here.
	/// </summary>
	public static void OnChooseProfile(int index) {
		if (onChooseProfileE != null) {
			onChooseProfileE(index);
		}
	}

	public delegate void LevelShopOpenHandler();
	public static event LevelShopOpenHandler onLevelShopOpenE;
	public static void OnLevelShopOpen() {
		if (onLevelShopOpenE != null) {
			onLevelShopOpenE();
		}
	}

	public delegate void LevelShopCloseHandler();
	public static event LevelShopCloseHandler onLevelShopCloseE;
	public static void OnLevelShopClose() {
		if (onLevelShopCloseE != null) {
			onLevelShopCloseE();
		}
	}

	public delegate void LevelDialogOpenHandler();
	public static event LevelDialogOpenHandler onLevelDialogOpenE;
	public static void OnLevelDialogOpen() {
		if (onLevelDialogOpenE != null) {
			onLevelDialogOpenE();
		}
	}

	public delegate void LevelDialogCloseHandler();
	public static event LevelDialogCloseHandler onLevelDialogCloseE;
	public static void OnLevelDialogClose() {
		if (onLevelDialogCloseE != null) {
			onLevelDialogCloseE();
		}
	}

	public delegate void WorldMapBackHandler();
	public static event WorldMapBackHandler onWorldMapBackE;
	/// <summary>
	/// The world-map back signal is a separate event from OnPhysicalBackPress, and raising one does
	/// not raise the other.
	/// </summary>
	public static void OnWorldMapBackPress() {
		if (onWorldMapBackE != null) {
			onWorldMapBackE();
		}
	}

	public delegate void LevelShopSelectorHandler(float x, float y);
	public static event LevelShopSelectorHandler onLevelShopSelectorE;
	/// <summary>
	/// x and y are forwarded as plain floats, and the coordinate space they are in is set by the
	/// sender and has to match what handlers expect.
	/// </summary>
	public static void OnLevelShopSelector(float x, float y) {
		if (onLevelShopSelectorE != null) {
			onLevelShopSelectorE(x, y);
		}
	}

	public delegate void UpdateShopItemDescriptionHandler(string name, string desc, int price, bool showYen);
	public static event UpdateShopItemDescriptionHandler onUpdateShopItemDescriptionE;
	/// <summary>
	/// name, desc, price and showYen arrive together in a single call, so a handler always sees all
	/// four values from the same sender update.
	/// </summary>
	public static void UpdateShopItemDescription(string name, string desc, int price, bool showYen) {
		if (onUpdateShopItemDescriptionE != null) {
			onUpdateShopItemDescriptionE(name, desc, price, showYen);
		}
	}

	public delegate void ClearItemSelectionHandler();
	public static event ClearItemSelectionHandler onClearItemSelectionE;
	public static void OnClearItemSelection() {
		if (onClearItemSelectionE != null) {
			onClearItemSelectionE();
		}
	}

	public delegate void PurchaseItemHandler(int category, int itemId);
	public static event PurchaseItemHandler onPurchaseItemHandlerE;
	/// <summary>
	/// The event is named onPurchaseItemHandlerE, with a Handler suffix the other events lack, so
	/// subscribers must use that exact name; category and itemId are not validated here.
	/// </summary>
	public static void OnPurchaseItem(int category, int itemId) {
		if (onPurchaseItemHandlerE != null) {
			onPurchaseItemHandlerE(category, itemId);
		}
	}

	public delegate void CheckPurchaseSelectionHandler();
	public static event CheckPurchaseSelectionHandler onCheckPurchaseSelectionE;
	public static void OnCheckPurchaseSelection() {
		if (onCheckPurchaseSelectionE != null) {
			onCheckPurchaseSelectionE();
		}
	}

	public delegate void UpdateItemButtonHandler();
	public static event UpdateItemButtonHandler onUpdateItemButtonE;
	public static void OnUpdateItemButton() {
		if (onUpdateItemButtonE != null) {
			onUpdateItemButtonE();
		}
	}

	public delegate void UnlockChapterHandler(int chapterIndex);
	public static event UnlockChapterHandler onUnlockChapterE;
	/// <summary>
	/// chapterIndex is forwarded without bounds checking.
	/// </summary>
	public static void OnUnlockChapter(int chapterIndex) {
		if (onUnlockChapterE != null) {
			onUnlockChapterE(chapterIndex);
		}
	}

	public delegate void ShowDiamondHandler();
	public static event ShowDiamondHandler onShowDiamondE;
	public static void OnShowDiamond() {
		if (onShowDiamondE != null) {
			onShowDiamondE();
		}
	}

	public delegate void HideDiamondHandler();
	public static event HideDiamondHandler onHideDiamondE;
	public static void OnHideDiamond() {
		if (onHideDiamondE != null) {
			onHideDiamondE();
		}
	}

	public delegate void UnselectShopItemHandler();
	public static event UnselectShopItemHandler onUnselectShopItemE;
	public static void OnUnselectShopItem() {
		if (onUnselectShopItemE != null) {
			onUnselectShopItemE();
		}
	}

	public delegate void PurchaseIngredientHandler(bool isNormalDelivery);
	public static event PurchaseIngredientHandler onPurchaseIngredientE;
	/// <summary>
	/// isNormalDelivery is the only value passed, and false is forwarded just as true is, with no
	/// default applied.
	/// </summary>
	public static void OnPurchaseIngredient(bool isNormalDelivery)
	{
		if (onPurchaseIngredientE != null) {
			onPurchaseIngredientE(isNormalDelivery);
		}
	}

	public delegate void SelectorUpdateCompleteHandler();
	public static event SelectorUpdateCompleteHandler onSelectorUpdateCompleteE;
	public static void OnSelectorUpdateComplete() {
		if (onSelectorUpdateCompleteE != null) {
			onSelectorUpdateCompleteE();
		}
	}

	public delegate void TutorialStartHandler();
	public static event TutorialStartHandler onTutorialStartE;
	public static void OnTutorialStart() {
		if (onTutorialStartE != null) {
			onTutorialStartE();
		}
	}

	public delegate void CloseTrayDrinkHandler();
	public static event CloseTrayDrinkHandler onCloseDrinkTrayE;
	/// <summary>
	/// The delegate CloseTrayDrinkHandler, the event onCloseDrinkTrayE and the method
	/// OnCloseDrinkTray use different word orders for the same signal.
	/// </summary>
	public static void OnCloseDrinkTray() {
		if (onCloseDrinkTrayE != null) {
			onCloseDrinkTrayE();
		}
	}

	public delegate void TutorialEndHandler();
	public static event TutorialEndHandler onTutorialEndE;
	public static void OnTutorialEnd() {
		if (onTutorialEndE != null) {
			onTutorialEndE();
		}
	}

	public delegate void RecycleMoneyHandler(float money);
	public static event RecycleMoneyHandler onRecycleMoneyE;
	/// <summary>
	/// OnGiveRecycleMoney raises onRecycleMoneyE with a float amount, unlike the int profit and
	/// price values elsewhere in this class, so handlers receive any fractional part unrounded.
	/// </summary>
	public static void OnGiveRecycleMoney(float money)
	{
		if (onRecycleMoneyE != null) {
			onRecycleMoneyE(money);
		}
	}
}
