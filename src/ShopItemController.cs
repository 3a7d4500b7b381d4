/*
 * Controls one ingredient tile in the delivery shop. Start reads its price from RecipeController
 * through the chapter's ingredient list and displays it. A tap or click on the tile's collider
 * toggles selection, adds or subtracts the price in ShopController.totalOrder, and refreshes the
 * tray total. A delivery or unselect broadcast clears the selection on every tile. On a normal
 * delivery, each selected tile first gets a loading bar.
 */
using UnityEngine;

public class ShopItemController : MonoBehaviour {

	public GameObject shopController;
	
	public GameObject image;
	public GameObject nameText;
	public GameObject priceText;
	public GameObject itemHighlight;
	
	public int shopItemNumber;
	public int ingredientPrice;
	public bool isSelected;
	
	private void OnEnable() {
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		
		EventsManager.onUnselectShopItemE += UnselectItems;
		EventsManager.onPurchaseIngredientE += OnDeliveryPress;
	}
	
	private void OnDisable() {
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		
		EventsManager.onUnselectShopItemE -= UnselectItems;
		EventsManager.onPurchaseIngredientE -= OnDeliveryPress;
	}
	
	// Use this for initialization
	void Start () {
		// Two-step lookup: the chapter's ingredient list maps this slot to an ingredient index,
		// which then picks the price. Example: if slot 2 of the chapter list holds 7, the price is
		// ingredientPriceArray[7].
		ingredientPrice = SingletonMonoBehaviour<RecipeController>.Instance.ingredientPriceArray[
			SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[
			SingletonMonoBehaviour<LevelData>.Instance.chapter][shopItemNumber]];
		priceText.GetComponent<tk2dTextMesh>().text = "¥"+ingredientPrice.ToString();
		priceText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	private void OnDeliveryPress(bool isNormalDelivery) {
		if (isNormalDelivery && isSelected) {
			GameObject loadingBarPrefab = Resources.Load("UI/LoadingBar") as GameObject;
			// The bar sits 30 units above the tile and 30 units lower in z, is parented to the
			// tile and is started with 5.
			GameObject loadingBarObj = Instantiate(loadingBarPrefab, new Vector3(transform.position.x, transform.position.y + 30.0f, transform.position.z - 30), transform.rotation) as GameObject;
			loadingBarObj.transform.parent = gameObject.transform;
			loadingBarObj.GetComponent<LoadingBarController>().StartLoading(5);
		}
		if (itemHighlight) {
			itemHighlight.active = false;
		}
		isSelected = false;
	}
	
	private void UnselectItems() {
		if (itemHighlight) {
			itemHighlight.active = false;
		}
		isSelected = false;
	}
	
	/// <summary>
	/// Both mouse and touch presses arrive here, and every tile receives every press. Each tile
	/// therefore acts only when the ray hits its own collider and the level is not paused.
	/// </summary>
	private void Pressed (Vector2 pos) {
		// Where did we tap on the screen 
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit = new RaycastHit();
		// if ray hits something within the games coordinates
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			// and the ray hits on this game object then
			if (hit.collider.gameObject == gameObject && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused) {
				AudioController.Play("button_select");
				// if not selected, highlight yourself, order yourself
				if (!isSelected) {
					itemHighlight.active = true;
					isSelected = true;
					
					// add to final order
					shopController.GetComponent<ShopController>().totalOrder += ingredientPrice;
				} else {
					// if selected, then unselect yourself
					itemHighlight.active = false;
					isSelected = false;
					
					// subtract from final order
					shopController.GetComponent<ShopController>().totalOrder -= ingredientPrice;
				}
				// Example: selecting tiles priced 100 and 250 makes totalOrder 350, and tapping
				// the first tile again brings it back to 250.
				EventsManager.UpdateTrayOrderAmount();
			}
		}
	}
}
