/*
 * Drives one item tile in the level shop, identified by category and itemId within the current
 * chapter. Start looks up the item's details, and the tile at category 0, item 0 selects itself
 * and fills the description. A click on an unlocked tile makes it the selected one. When a
 * purchase check is broadcast, only the selected tile requests the purchase. UpdateItemButton
 * redraws the locked, unlocked and purchased look from GameData, and it runs again on every update
 * broadcast.
 */
using UnityEngine;

public class ShopItemButton : MonoBehaviour {
	
	public int category;
	public int itemId;
	
	public GameObject sprite;
	public GameObject icon;
	
	public bool isLocked;
	public bool isSelected;
	
	private ShopItemData.ItemDetails item;
	
	private void OnEnable() {
		EventsManager.onClearItemSelectionE += ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE += OnCheckPurchase;
		EventsManager.onUpdateItemButtonE += UpdateItemButton;
	}
	
	private void OnDisable() {
		EventsManager.onClearItemSelectionE -= ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE -= OnCheckPurchase;
		EventsManager.onUpdateItemButtonE -= UpdateItemButton;
	}
	
	// Use this for initialization
	void Start () {
		item = SingletonMonoBehaviour<ShopItemData>.Instance.GetItemByCategoryAndId(SingletonMonoBehaviour<LevelData>.Instance.chapter, category, itemId);
		if (category == 0 && itemId == 0) {
			EventsManager.OnLevelShopSelector(gameObject.transform.position.x, gameObject.transform.position.y);
			EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, true);
			isSelected = true;
		}
		
		UpdateItemButton();
	}
	
	private void OnClick() {
		AudioController.Play("button_select");
		if (SingletonMonoBehaviour<GameData>.Instance.unlockedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId]) {
			// The clear broadcast also reaches this tile, so isSelected must be set after it, or
			// this tile would clear its own selection.
			EventsManager.OnLevelShopSelector(gameObject.transform.position.x, gameObject.transform.position.y);
			EventsManager.OnClearItemSelection();
			isSelected = true;
			
			// Item id 3 in any category shows the diamond display. Every other item hides it.
			if (itemId == 3) {
				EventsManager.OnShowDiamond();				
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, false);
			} else {
				EventsManager.OnHideDiamond();
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, true);
			}
		} 
	}
	
	private void OnCheckPurchase() {
		if (isSelected) {
			EventsManager.OnPurchaseItem(category, itemId);
		}
	}
	
	private void ClearItemSelection() {
		isSelected = false;
	}
	
	private void UpdateItemButton() {
		if (SingletonMonoBehaviour<GameData>.Instance.unlockedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId]) {
			sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_item");
			
			icon.active = true;
			icon.GetComponent<tk2dSprite>().spriteId = icon.GetComponent<tk2dSprite>().GetSpriteIdByName(item.itemSpriteID);
			icon.GetComponent<tk2dSprite>().color = Color.black;
			
			isLocked = false;
		} else {
			sprite.GetComponent<tk2dSprite>().spriteId = sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_locked");
			
			icon.active = false;
			
			isLocked = true;
		}
		
		// This check runs after the lock check, so a purchased item's icon turns from black to
		// white.
		if (SingletonMonoBehaviour<GameData>.Instance.purchasedItems[SingletonMonoBehaviour<LevelData>.Instance.chapter][category, itemId]) {
			icon.GetComponent<tk2dSprite>().color = Color.white;
		}
	}
}
