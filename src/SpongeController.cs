/*
 * Scrubs the bowl in the sink with a sponge that follows the pointer. Update polls Fire1 each
 * frame: while it is held over a dirty bowl in the sink, the sponge follows with its trail on. On
 * release, the bowl is marked clean if its dirtinessPhase is 0, and the sponge is parked. Drag
 * events lower dirtiness by one for each move longer than minDelta, but only while the sponge's
 * trigger is touching something.
 */
using UnityEngine;

public class SpongeController : MonoBehaviour
{
    public GameObject objCamera;
    /// <summary>
    /// Smallest move between drag events, in the drag position's units, that counts as a scrub.
    /// </summary>
    public float minDelta;
    private bool isHittingBowl = false;
    private Vector2 lastPos;

    void OnEnable()
    {
        Gesture.onDraggingE += OnDragging;
        Gesture.onDraggingStartE += OnDragStart;
    }

    void OnDisable()
    {
        Gesture.onDraggingE -= OnDragging;
        Gesture.onDraggingStartE -= OnDragStart;
    }

    void Update()
    {
        if (!SingletonMonoBehaviour<DishesController>.Instance.gameIsPaused)
        {
            if (Input.GetButton("Fire1") == true && 
                SingletonMonoBehaviour<DishesController>.Instance.bowlInSink == true && 
                SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean == false)
            {
                gameObject.GetComponent<TrailRenderer>().enabled = true;

                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 205));
                transform.position = pos;
            }

            if (Input.GetButtonUp("Fire1") == true && 
			    SingletonMonoBehaviour<DishesController>.Instance.bowlInSink == true)
            {
                // Cleanliness is checked only on release, so a bowl scrubbed to phase 0 still
                // needs the button released to count as clean.
                if (SingletonMonoBehaviour<SinkController>.Instance.bowl.GetComponent<PlateController>().dirtinessPhase == 0)
                {
                    SingletonMonoBehaviour<DishesController>.Instance.bowlIsClean = true;
                }

                gameObject.GetComponent<TrailRenderer>().enabled = false;

                // Moves the sponge to screen y 1000 at the same depth, away from the bowl.
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 1000, 205));
                transform.position = pos;
            }
        }
    }


    /// <summary>
    /// With no Collider parameter, contact with any trigger counts, not only the bowl.
    /// </summary>
    void OnTriggerEnter()
    {
        isHittingBowl = true;
    }
    void OnTriggerExit()
    {
        isHittingBowl = false;
    }

    void OnDragStart(DragInfo dragInfo)
    {
        lastPos = dragInfo.pos;
    }

    void OnDragging(DragInfo dragInfo)
    {
        // With minDelta 5, a 3-unit move scrubs nothing; lastPos is still updated, so small moves
        // never add up to a scrub.
        if (isHittingBowl==true && 
            dragInfo.pos != lastPos && 
            Vector2.Distance(dragInfo.pos, lastPos) > minDelta)
		{
			
			// Dirtiness is lowered only while above 0, but the scrub sound plays either way.
			if(SingletonMonoBehaviour<SinkController>.Instance.bowl.GetComponent<PlateController>().dirtinessPhase > 0)
			{
				EventsManager.OnUpdateDirtiness(-1);
			}
			
            AudioController.Play("scrub_bowl");
        }
        lastPos = dragInfo.pos;

    }
}
