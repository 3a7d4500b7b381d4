/*
 * Turns a press on the slot into a new empty bowl that the player can drag. A press creates the
 * bowl prefab at the pointer, sets its size and sprites, and plays the slot's refill animation.
 * Releasing without dragging destroys the bowl. A drag binds one drag index and moves the bowl
 * with it. When the drag ends, the empty-bowl event is raised and, 0.1 s later, the bowl is
 * destroyed unless it is marked used. bowlIsCreated blocks a second bowl until that happens.
 */
using UnityEngine;
using System.Collections;

public class BowlSlots : MonoBehaviour
{
	public string bowlSize;
	GameObject bowl;
	GameObject bowlObj;
	bool bowlIsCreated;
	bool isDraggingBowl;
	bool slotIsPressed;
	/// <summary>
	/// -1 means no drag is bound. Only events carrying the bound index move or release the bowl.
	/// </summary>
	int bowlDragIndex = -1;

	void Awake()
	{
		bowl = Resources.Load ("Bowls/Bowl") as GameObject;
	}
	
	void OnEnable()
	{
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;

		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
	}
	
	void OnDisable()
	{
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	
	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{	if(!bowlIsCreated)
			{
				if(hit.collider.gameObject == this.gameObject)
				{
					// No bowl is created while the game is paused or the tray is open.
					if(!LevelController.Instance.gameIsPaused)
					{
						if(!LevelController.Instance.trayIsOpened)
						{
							// The z value sets how far in front of the camera the pointer is
							// placed in the world. ObjToCursor uses the same depth.
							Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 249.0f));
							bowlObj = Instantiate(bowl, mousePosition, transform.rotation) as GameObject;
							bowlObj.GetComponent<Bowl>().size = bowlSize;
							string spriteName = "bowl_" + bowlSize;
							tk2dSprite bowlSprite = bowlObj.GetComponent<tk2dSprite>();
							bowlSprite.spriteId = bowlSprite.GetSpriteIdByName(spriteName);
							bowlSprite = bowlObj.GetComponent<Bowl>().bowlOverlay.GetComponent<tk2dSprite>();
							bowlSprite.spriteId = bowlSprite.GetSpriteIdByName(spriteName + "_overlay");
							bowlObj.GetComponent<Bowl>().spriteName = spriteName;
							bowlIsCreated = true;
							slotIsPressed = true;
							gameObject.GetComponent<tk2dAnimatedSprite>().Play(bowlSize + "_refill");
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A release before any drag started discards the bowl. After a drag has started, DragEnded
	/// handles cleanup.
	/// </summary>
	void Unpressed(Vector2 pos)
	{
		if(!isDraggingBowl)
		{
			if(slotIsPressed)
			{
				Destroy(bowlObj.gameObject);
				bowlIsCreated = false;
				slotIsPressed = false;
			}
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo)
	{
		if(slotIsPressed)
		{
			ObjToCursor(dragInfo);
			bowlDragIndex = dragInfo.index;
			isDraggingBowl = true;
			slotIsPressed = false;
		}
	}
	
	void OnDragging(DragInfo dragInfo)
	{
		if (isDraggingBowl && dragInfo.index == bowlDragIndex)
		{
			ObjToCursor(dragInfo);
		}
	}
	
	void ObjToCursor(DragInfo dragInfo)
	{
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 249.0f));
		if (bowlObj != null)
		{
			bowlObj.transform.position = mousePosition;
		}
	}
	
	void OnDraggingEnd(DragInfo dragInfo)
	{
		if (isDraggingBowl && dragInfo.index == bowlDragIndex)
		{
			CoroutineManager.StartCoroutine(DragEnded());
			isDraggingBowl = false;
			bowlDragIndex = -1;
		}
	}
	
	/// <summary>
	/// The event is raised first and Bowl.isUsed is read only after the 0.1 s wait. A bowl still
	/// unused at that point is destroyed.
	/// </summary>
	IEnumerator DragEnded ()
	{
		EventsManager.OnEmptyBowlDragEnd();
		yield return new CoroutineManager.WaitForSeconds (0.1f);
		if(bowlObj != null)
		{
			if(bowlObj.GetComponent<Bowl>().isUsed == false)
			{
				Destroy(bowlObj.gameObject);
			}
		}
		// Cleared even when the bowl is kept, so the slot can create another bowl.
		bowlIsCreated = false;
	}
}
