/*
 * Drives a level's trash can, which discards a bowl in two ways. Tapping the can raises the
 * trash-can event, and dropping a dragged bowl onto it destroys the bowl and pays recycle money.
 * Trigger enter and exit track the bowl over the can in trashedItem, and the drag-end event then
 * discards that bowl. Each state change swaps the sprite between the open and close frames of
 * LevelController's trash can level.
 */
using UnityEngine;

public class TrashCanController : MonoBehaviour {
	
	/// <summary>
	/// Set by a press on the can and cleared by a release on it or by the start of any drag, so
	/// dragging away cancels the tap.
	/// </summary>
	private bool trashCanTouchedDown = false;

	private GameObject trashedItem;
	
	private tk2dSprite trashCanSprite;
	
	// Use this for initialization
	void Start () {
		trashCanSprite = GetComponent<tk2dSprite>();
		trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_close" );
	}
	
	void OnEnable() {
		EventsManager.onFoodDragEndE += OnFoodDragEnd;	
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		EventsManager.onRecycleMoneyE += OnGiveRecycleMoney;
	}
	
	void OnDisable() {
		EventsManager.onFoodDragEndE -= OnFoodDragEnd;
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		EventsManager.onRecycleMoneyE -= OnGiveRecycleMoney;
	}
	
	void OnFoodDragEnd() {
		// Only a bowl still inside the trigger when the drag ends is discarded; a drag ending
		// elsewhere does nothing here.
		if (trashedItem)
		{
			AudioController.Play("newspaper-crunching");
			// The money is paid before the destroy, because the price is read from the bowl's
			// component.
			OnGiveRecycleMoney( trashedItem.GetComponent<Bowl>().ingredientPriceInBowl );
			Destroy(trashedItem);
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_close" );
			LevelController.Instance.bowlIsReady = false;
			
			if (LevelController.Instance.isTutorial)
			{
				TutorialController.Instance.trashHasShown = true;
			}
			EventsManager.HideBowlShadow();
		}
	}
	
	void Pressed (Vector2 pos) {	
        Ray ray = Camera.main.ScreenPointToRay (pos);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit)
			&& hit.collider.gameObject == gameObject
			&& !LevelController.Instance.gameIsPaused
			&& !LevelController.Instance.trayIsOpened)
		{
			trashCanTouchedDown = true;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_open" );
		};
	}
	
	void Unpressed (Vector2 pos)
	{
        Ray ray = Camera.main.ScreenPointToRay (pos);
        RaycastHit hit;
        // Unlike Pressed, this check skips trayIsOpened, but it needs the press flag set first.
        if (Physics.Raycast (ray, out hit)
			&& hit.collider.gameObject == gameObject
			&& !LevelController.Instance.gameIsPaused
			&& trashCanTouchedDown)
		{
			AudioController.Play("newspaper-crunching");
			EventsManager.OnTrashCanPressed(); 
			
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_close" );
			trashCanTouchedDown = false;
			
			if (LevelController.Instance.isTutorial)
			{
				TutorialController.Instance.trashHasShown = true;
			}
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo) {
		if (trashCanTouchedDown)
		{
			trashCanTouchedDown = false;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_close" );
		}
	}
	
	void OnTriggerEnter (Collider bowl)
	{
		// Only bowls already on the table count, and bowlTrashed stays true while such a bowl is
		// over the can.
		if (bowl.tag == "Bowl" && bowl.GetComponent<Bowl>().bowlOnTable)
		{
			trashedItem = bowl.gameObject;
			bowl.GetComponent<Bowl>().bowlTrashed = true;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_open" );
		}
	}
	
	void OnTriggerExit (Collider bowl)
	{
		// The exit of any bowl clears trashedItem, without checking that it is the bowl that
		// entered.
		if (bowl.tag == "Bowl")
		{
			trashedItem = null;
			bowl.GetComponent<Bowl>().bowlTrashed = false;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName( "trashcan_" + LevelController.Instance.trashcanLevel + "_close" );
		}
	}

	private void OnGiveRecycleMoney(float recycleMoney)
	{
		// Pays the bowl price times the recycle power-up, rounded down: a price of 25 with a
		// factor of 0.5 pays 12. With a factor of zero or less, nothing is credited or shown.
		recycleMoney = Mathf.Floor(recycleMoney * LevelController.Instance.powerupRecycle);
		
		if (LevelController.Instance.powerupRecycle > 0) 
		{
			LevelController.Instance.moneyEarned += recycleMoney;
					
			GameObject moneyGain = Resources.Load("UI/GoldGain") as GameObject;
			Vector3 trashPos = gameObject.transform.position;
			// The gain label is placed 50 units above the can and offset 20 along z.
			Vector3 textPos = new Vector3(trashPos.x, trashPos.y + 50, trashPos.z - 20); 
				
			GameObject moneyGainObj = Instantiate( moneyGain, textPos, gameObject.transform.rotation ) as GameObject;
			tk2dTextMesh goldText = moneyGainObj.transform.FindChild("Amount").gameObject.GetComponent<tk2dTextMesh>();
					
			goldText.text = recycleMoney.ToString();
			goldText.Commit();
		}
	}
}
