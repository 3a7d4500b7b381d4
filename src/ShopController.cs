/*
 * Runs the ingredient shop tray. Start localizes the labels and, for the current chapter, puts a
 * lid over each tile whose ingredient entry is -1; the other tiles get localized names and "shop_"
 * sprites. The shop button slides the tray, sharing LevelController's trayIsOpened flag with the
 * other trays. totalOrder is public and is only reset here; UpdateOrderText shows it when the
 * order-amount event fires. The delivery buttons charge for the order and ask RackController to
 * refill each selected slot: normal delivery at the listed price with a countdown, express at 1.5
 * times the price at once.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
	public bool isShowing;
	public int totalOrder;
	public GameObject normalDeliveryText;
	public GameObject expressDeliveryText;
	public GameObject trayText;
	public GameObject totalOrderText;
	public GameObject[] shopItems;
	public GameObject[] shopLids;
	public GameObject rackController;
	
	
	void OnEnable ()
	{
		EventsManager.onUpdateTrayOrderAmountE+=UpdateOrderText;
	}
	
	void OnDisable ()
	{
		EventsManager.onUpdateTrayOrderAmountE-=UpdateOrderText;
	}
	
	void UpdateOrderText ()
	{
		totalOrderText.GetComponent<tk2dTextMesh>().text = totalOrder.ToString();
		totalOrderText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void Start ()
	{
		normalDeliveryText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("NormalDelivery");
		normalDeliveryText.GetComponent<tk2dTextMesh>().Commit();
		expressDeliveryText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ExpressDelivery");
		expressDeliveryText.GetComponent<tk2dTextMesh>().Commit();
		trayText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("StockTray");
		trayText.GetComponent<tk2dTextMesh>().Commit();
		foreach(GameObject shopItem in shopItems)
		{
			int slotNumber = shopItem.GetComponent<ShopItemController>().shopItemNumber;

			// ingredientList is indexed by chapter and then by slot; -1 marks a slot that has no
			// ingredient in this chapter.
			if(SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[LevelData.Instance.chapter][slotNumber]==-1)
			{
				shopItem.SetActiveRecursively(false);
				// shopLids is indexed by slot number, not by position in shopItems.
				shopLids[slotNumber].active=true;
			}
			else
			{
				string spriteName = "shop_";
				int ingredientIndex = SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[LevelData.Instance.chapter][slotNumber];
				// For example, an ingredient named "Egg" gives the sprite "shop_egg", while the
				// name before lower-casing is also the localization key.
				spriteName+= SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientIndex];
				spriteName  = spriteName.ToLower();

				shopItem.GetComponent<ShopItemController>().nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientIndex]);
				shopItem.GetComponent<ShopItemController>().nameText.GetComponent<tk2dTextMesh>().Commit();
				tk2dSprite sprite = shopItem.GetComponent<ShopItemController>().image.GetComponent<tk2dSprite>();
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
			}
		}
	}
	
	void OnShopButtonPress()
	{
		if(!isShowing && !LevelController.Instance.trayIsOpened && !LevelController.Instance.gameIsPaused)	
		{
			AudioController.Play("button_next");
			iTween.MoveTo(gameObject, iTween.Hash("y", -151f, "z", 180f, "time", 0.1f, "isLocal", true, "easeType", "linear", "loopType", "none"));
			isShowing=true;
			LevelController.Instance.trayIsOpened=true;
		}
		else if(isShowing && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");
			iTween.MoveTo(gameObject, iTween.Hash("y", -485f, "z", 200f, "time", 0.1f, "isLocal", true, "easeType", "linear", "loopType", "none"));
			isShowing=false;
			LevelController.Instance.trayIsOpened=false;
		}
	}
	
	void OnNormalDeliveryPress()
	{
		// The whole order is checked against the money at once; if there is not enough, the wrong
		// sound plays and the unselect event clears the selection.
		if(LevelController.Instance.moneyEarned >= totalOrder && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");
			foreach(GameObject shopItem in shopItems)
			{
				if(shopItem.GetComponent<ShopItemController>().isSelected)
				{
					rackController.GetComponent<RackController>().ExecuteNormalDelivery(shopItem.GetComponent<ShopItemController>().shopItemNumber);
				}
			}
			// Money and expenses change by the same amount, so their sum stays the same across a
			// purchase.
			LevelController.Instance.moneyEarned-=totalOrder;
			LevelController.Instance.expenses+=totalOrder;
			// The argument is true for a normal delivery and false for an express one.
			EventsManager.OnPurchaseIngredient(true);
		}
		else if(!LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("wrong_sound");
			EventsManager.OnUnselectShopItem();
		}
		// Unless paused, the order total resets, even when nothing was bought; a paused press
		// keeps the selected tiles and their total.
		if(!LevelController.Instance.gameIsPaused)
		{
			totalOrder=0;
			UpdateOrderText();
		}
	}
	
	void OnExpressDeliveryPress()
	{
		// Express costs 1.5 times the order: an order of 20 needs at least 30 money and deducts
		// 30.
		if(LevelController.Instance.moneyEarned >= totalOrder*1.5f && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");
			foreach(GameObject shopItem in shopItems)
			{
				if(shopItem.GetComponent<ShopItemController>().isSelected)
				{
					rackController.GetComponent<RackController>().ExecuteExpressDelivery(shopItem.GetComponent<ShopItemController>().shopItemNumber);
				}
			}
			LevelController.Instance.moneyEarned-=totalOrder*1.5f;
			LevelController.Instance.expenses+=totalOrder*1.5f;
			EventsManager.OnPurchaseIngredient(false);
		}
		else if(!LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("wrong_sound");
			EventsManager.OnUnselectShopItem();
		}
		if(!LevelController.Instance.gameIsPaused)
		{
			totalOrder=0;
			UpdateOrderText();
		}
	}
}
