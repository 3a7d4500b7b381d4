/*
 * Lets the player drag a washed bowl out of the sink. A press on the sink's collider arms a drag;
 * the next drag start picks up the bowl only if DishesController reports it clean, and only that
 * drag's index then moves it. On release, a finished bowl is hidden, announced through
 * EventsManager with its size, reset, and the shared bowlInSink and bowlIsClean flags are cleared.
 * An unfinished bowl snaps back to a fixed spot. The trigger callbacks separately track whether a
 * collider tagged "Bowl" is inside the sink.
 */
using UnityEngine;

public class SinkController : SingletonMonoBehaviour<SinkController>
{
    private bool isDraggingBowl=false;
    private bool slotIsPressed = false;
    private bool bowlIsCreated = true;
	/// <summary>
	/// True while a collider tagged "Bowl" is inside this trigger; only the trigger callbacks below
	/// set it.
	/// </summary>
	public bool bowlEnteredSink = false;

	public GameObject bowl;
    /// <summary>
    /// -1 means no bowl drag; otherwise it holds the index of the drag being followed, so another
    /// touch cannot move the bowl.
    /// </summary>
    private int bowlDragIndex = -1;	
	
    private void OnTriggerEnter(Collider col )
    {
        if(col.tag == "Bowl")
        {
			bowlEnteredSink=true;
        }
    }
	
    private void OnTriggerExit(Collider col )
    {
        if(col.tag == "Bowl")
        {
			bowlEnteredSink=false;
        }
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

        // A press counts only when it is not paused and no nearer collider is in the way.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) &&
            hit.collider.gameObject == gameObject &&
            !SingletonMonoBehaviour<DishesController>.Instance.gameIsPaused)
        {
            slotIsPressed = true;
        }
    }


    void Unpressed(Vector2 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;

        // The armed press is cleared on release only if the release also lands on the sink.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) &&
            hit.collider.gameObject == gameObject &&
            slotIsPressed == true)
        {
            slotIsPressed = false;
        }
    }

    /// <summary>
    /// Every drag takes the press, clean bowl or not, so one press yields at most one bowl drag.
    /// </summary>
    void OnDraggingStart(DragInfo dragInfo)
    {
        // Every drag start uses up the press, whether or not the bowl is clean, so one press gives
        // at most one bowl drag.
        if (slotIsPressed == true && SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean == true)
        {
            ObjToCursor(dragInfo);

            bowlDragIndex = dragInfo.index;
            isDraggingBowl = true;
        }
        slotIsPressed = false;
    }

    void OnDragging(DragInfo dragInfo)
    {
        if (isDraggingBowl == true && dragInfo.index == bowlDragIndex)
        {
            if (SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean == true)
            {
                ObjToCursor(dragInfo);
            }
        }        
    }

    void ObjToCursor(DragInfo dragInfo)
    {
        // Depth 150 from the camera keeps the dragged bowl at a fixed distance; with no bowl
        // assigned, nothing moves.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 150));
		
		if(bowl != null)
		{
			bowl.transform.position = pos;
		}
    }
    void OnDraggingEnd(DragInfo dragInfo)
    {
        if (isDraggingBowl == true && dragInfo.index == bowlDragIndex)
        {
            if (SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean == true)
            {
                // isFinished decides whether the dropped bowl counts as delivered or goes back to
                // the sink.
                if (bowl.GetComponent<PlateController>().isFinished == true)
                {
                    bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = false;
					EventsManager.OnAddCleanBowl(bowl.GetComponent<PlateController>().bowlSize);
                    SingletonMonoBehaviour<DishesController>.Instance.bowlInSink = false;
                    SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean = false;
                    bowl.GetComponent<PlateController>().ResetPlate();
                }
                else
                {
                    // An unfinished bowl returns to the fixed position (0, -80, 200).
                    bowl.transform.position = new Vector3(0, -80, 200);
                }
                isDraggingBowl = false;
                bowlDragIndex = -1;
            }
        }
    }
}
