/*
 * Runs the per-chapter level shop screen: it shows the chapter's building, moves a selector onto
 * the chosen item, fills in the item's name, description and price, and charges diamonds or money
 * for it. It works through EventsManager events that it subscribes to while enabled. It raises its
 * own events for selector arrival, purchase checks, wealth and item-button refreshes, and shop
 * close. The premiumShopIsShowing flag makes the purchase, back and get-diamond handlers do
 * nothing while the premium shop overlay opened by OnGetDiamond is up, until onPremiumShopCloseE
 * clears it.
 */
using UnityEngine;

public class LevelShopController : MonoBehaviour {

	public GameObject selector;
	public GameObject selectedHouse;
	public GameObject levelPanel;
	public GameObject backButton;
	public GameObject purchaseButton;
	public GameObject getDiamondButton;
	public GameObject diamondIcon;
	public GameObject itemName;
	public GameObject itemDesc;
	public GameObject itemPrice;
	public GameObject shopCamera;

	/// <summary>
	/// Set by OnGetDiamond and cleared only by OnPremiumDialogClose, so a premium shop that never
	/// raises its close event leaves the shop's buttons ignored.
	/// </summary>
	bool premiumShopIsShowing = false;

	void OnEnable()
	{
		EventsManager.onLevelShopSelectorE += OnSelectItem;
		EventsManager.onUpdateShopItemDescriptionE += UpdateItemDescription;
		EventsManager.onPurchaseItemHandlerE += OnPurchaseItem;
		EventsManager.onPremiumShopCloseE += OnPremiumDialogClose;
		EventsManager.onShowDiamondE += OnShowDiamond;
		EventsManager.onHideDiamondE += OnHideDiamond;
		EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}

	void OnDisable()
	{
		EventsManager.onLevelShopSelectorE -= OnSelectItem;
		EventsManager.onUpdateShopItemDescriptionE -= UpdateItemDescription;
		EventsManager.onPurchaseItemHandlerE -= OnPurchaseItem;
		EventsManager.onPremiumShopCloseE -= OnPremiumDialogClose;
		EventsManager.onShowDiamondE -= OnShowDiamond;
		EventsManager.onHideDiamondE -= OnHideDiamond;
		EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}

	void OnShowDiamond()
	{
		diamondIcon.SetActiveRecursively(true);
	}

	void OnHideDiamond()
	{
		diamondIcon.SetActiveRecursively(false);
	}

	void Start ()
	{
		diamondIcon.SetActiveRecursively(false);
		// The buttons are pointed at the tagged main camera, which tk2dButton uses as the view
		// camera for detecting presses on them.
		backButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		purchaseButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		getDiamondButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		string cityName = string.Empty;
		// Chapter indexes 0 to 6 map to city names, which pick the "building_<city>" sprite; any
		// other chapter leaves the name unset.
		switch (SingletonMonoBehaviour<LevelData>.Instance.chapter)
		{
			case 0:
				cityName = "hakodate";
				break;
			case 1:
				cityName = "kitakata";
				break;
			case 2:
				cityName = "fukuoka";
				break;
			case 3:
				cityName = "sapporo";
				break;
			case 4:
				cityName = "tokyo";
				break;
			case 5:
				cityName = "singapore";
				break;
			case 6:
				cityName = "newyork";
				break;
		}

		selectedHouse.GetComponent<tk2dSprite>().spriteId = selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName("building_" + cityName);
	}

	/// <summary>
	/// x and y are the selected item's position; the selector lands 4 units left and 3 units up
	/// from it, over 0.5 s.
	/// </summary>
	void OnSelectItem(float x, float y)
	{
		// iTween calls OnSelectorUpdateComplete on this object by name when the move ends, so that
		// method must keep its name.
		iTween.MoveTo(selector, iTween.Hash("x", x - 4f, "y", y + 3f, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "OnSelectorUpdateComplete"));
	}

	void OnSelectorUpdateComplete()
	{
		EventsManager.OnSelectorUpdateComplete();
	}

	/// <summary>
	/// name and desc are localization keys. Commit rebuilds each tk2dTextMesh after its text
	/// changes.
	/// </summary>
	void UpdateItemDescription(string name, string desc, int price, bool showYen)
	{
		itemName.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(name);
		itemDesc.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(desc);
		itemName.GetComponent<tk2dTextMesh>().Commit();
		itemDesc.GetComponent<tk2dTextMesh>().Commit();
		if(showYen)
		{
			// With showYen set, a price of 120 displays as "¥120"; without it, as "120".
			itemPrice.GetComponent<tk2dTextMesh>().text = "¥" + price.ToString();
		}
		else
		{
			itemPrice.GetComponent<tk2dTextMesh>().text = price.ToString();
		}
		itemPrice.GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// This only plays a sound and raises a purchase-check request; the charge itself is made in
	/// OnPurchaseItem.
	/// </summary>
	void OnPurchaseButtonPress()
	{
		if (!premiumShopIsShowing)
		{
			AudioController.Play("button_next");
			EventsManager.OnCheckPurchaseSelection();
		}
	}

	void OnPurchaseItem(int category, int itemId)
	{
		// An item already bought for this chapter, category and id is refused with a sound. The
		// method then returns before the refresh and save calls at its end.
		if (SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId])
		{
			AudioController.Play("wrong_sound");
		}
		else
		{
			ShopItemData.ItemDetails item = SingletonMonoBehaviour<ShopItemData>.Instance.GetItemByCategoryAndId(SingletonMonoBehaviour<LevelData>.Instance.chapter, category, itemId);
			Debug.Log("money is " + SingletonMonoBehaviour<GameData>.Instance.money.ToString());
			Debug.Log("item price is " + item.itemPrice.ToString());

			// The price decides the currency: a price of 50 is charged in diamonds, while a price
			// of 300 is charged in money.
			if (item.itemPrice < 100)
			{
				if (SingletonMonoBehaviour<GameData>.Instance.diamond >= item.itemPrice)
				{
					AudioController.Play("money");
					SingletonMonoBehaviour<GameData>.Instance.AddDiamond(-item.itemPrice);
					SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId] = true;
					EventsManager.OnAnalyticsCheckUpgrade(SingletonMonoBehaviour<LevelData>.Instance.chapter + 1, SingletonMonoBehaviour<LevelData>.Instance.level, item.itemName);
					// Buying item 0, 1 or 2 unlocks the next item in the same category; item 3
					// unlocks nothing further.
					if (itemId < 3)
					{
						SingletonMonoBehaviour<GameData>.Instance.unlockedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId + 1] = true;
					}
				}
				else
				{
					AudioController.Play("wrong_sound");
				}
			}
			else
			{
				if (SingletonMonoBehaviour<GameData>.Instance.money >= item.itemPrice)
				{
					AudioController.Play("money");
					SingletonMonoBehaviour<GameData>.Instance.AddMoney(-item.itemPrice);
					SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId] = true;
					EventsManager.OnAnalyticsCheckUpgrade(SingletonMonoBehaviour<LevelData>.Instance.chapter + 1, SingletonMonoBehaviour<LevelData>.Instance.level, item.itemName);
					if (itemId < 3)
					{
						SingletonMonoBehaviour<GameData>.Instance.unlockedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId + 1] = true;
					}
				}
				else
				{
					AudioController.Play("wrong_sound");
				}
			}
			// These refreshes and the save run whether or not the purchase went through.
			EventsManager.OnUpdateWealth();
			EventsManager.OnUpdateItemButton();
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
		}
	}

	void OnBackButtonPressed()
	{
		if (!premiumShopIsShowing)
		{
			AudioController.Play("button_back");
			// The panel slides back to x = -225; NormalShopButton opens it by sliding it to -1585.
			iTween.MoveTo(levelPanel, iTween.Hash("x", -225f, "time", 0.5f));
			EventsManager.OnLevelShopClose();
		}
	}

	void OnGetDiamond()
	{
		if (!premiumShopIsShowing)
		{
			AudioController.Play("button_next");
			// The premium shop is created fresh from Resources on each open. The shop camera is
			// switched off until the close event turns it back on.
			Vector3 premiumPanelPos = new Vector3(-112, -180, 80);
			GameObject premiumShopPrefab = Resources.Load("Shop/Premium_Shop") as GameObject;
			Instantiate(premiumShopPrefab, premiumPanelPos, gameObject.transform.rotation);
			shopCamera.active = false;
			premiumShopIsShowing = true;
		}
	}

	void OnPremiumDialogClose()
	{
		premiumShopIsShowing = false;
		shopCamera.active = true;
	}
	/// <summary>
	/// The device back key acts the same as the on-screen back button, including being ignored
	/// while the premium shop is up.
	/// </summary>
	void OnPhysicalBackPress()
	{
		OnBackButtonPressed();
	}
}
