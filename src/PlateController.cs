/*
 * Tracks one dirty bowl. Each bowl picks a random size, starts fully dirty, and loses dirtiness
 * through update events only while it touches both the sponge and the water. The remaining
 * fraction selects one of four sprite phases, and reaching phase 0 lets the station trigger mark
 * the bowl finished.
 */
using UnityEngine;

public class PlateController : MonoBehaviour {
	public GameObject objSprite;
	public GameObject spawner;
	public int dirtinessStart;
	public int dirtiness;
	public int dirtinessPhase;
	public bool isSponged = false;
	public bool isWatered = false;
	public string bowlSize = "";
	public bool isFinished = false;
	public int[] phaseScores;
	public float speed;
	public float endPosition;

	/////////////////////////
	// standard component  //
	/////////////////////////
	
	void Awake() {
		// The child named Sprite must exist. ResetPlate, OnUpdateDirtiness and BowlSpawner all
		// read it.
		objSprite = this.transform.FindChild("Sprite").gameObject;
	}
	
	void OnEnable() {
		EventsManager.onUpdateDirtinessE += OnUpdateDirtiness;
	}
	
	void OnDisable() {
		EventsManager.onUpdateDirtinessE -= OnUpdateDirtiness;
	}
	
	void Start () {
		ResetPlate();
	}
	
	/////////////////
	// time to eat //
	/////////////////
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Sponge") {	
			isSponged = true;
		}
		if (col.gameObject.tag == "Water") {
			isWatered = true;
		}
		if (col.gameObject.tag == "Station") {
			// A bowl counts as finished only if it is fully clean when it enters the station.
			// Leaving the station clears the flag again.
			if (dirtinessPhase == 0) {
				isFinished = true;
			}
		}
	}

	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Sponge") {	
			isSponged = false;
		}
		if (col.gameObject.tag == "Water") {
			isWatered = false;
		}
		if (col.gameObject.tag == "Station") {
			if (dirtinessPhase == 0) {
				isFinished = false;
			}
		}
	}
	
	//////////////////////
	// update dirtiness //
	//////////////////////
	
	void OnUpdateDirtiness(int change) {
		if (isSponged && isWatered) {
			dirtiness += change;
			if (dirtiness < 0) {
				dirtiness = 0;
			}
			// The ratio selects the phase. For example, with a start of 100 and dirtiness 50, the
			// ratio is 0.5, giving phase 2 and the sprite "bowl_medium_2" for a medium bowl. A
			// negative change that overshoots is clamped to 0, which gives phase 0.
			float dirtinessRatio = (float)dirtiness / dirtinessStart;
			if (dirtinessRatio > 0.66f) {
				dirtinessPhase = 3;
			} else if (dirtinessRatio > 0.33f) {
				dirtinessPhase = 2;
			} else if (dirtinessRatio > 0f) {
				dirtinessPhase = 1;
			} else {
				dirtinessPhase = 0;
				AudioController.Play("ramen_complete");
			}
			objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize + "_" + dirtinessPhase.ToString());
		}
	}
	
	/////////////////
	// reset plate //
	/////////////////

	public void ResetPlate() {
		isSponged = false;
		isWatered = false;
		isFinished = false;
		dirtiness = dirtinessStart;
		dirtinessPhase = 3;
		// The integer Range excludes its upper bound, so it returns 0, 1 or 2. The sprite starts
		// at phase 3 to match full dirtiness.
		switch(Random.Range(0,3)) {
		case 0:
			objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_big_3");
			bowlSize = "big";
			break;
		case 1:
			objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_medium_3");
			bowlSize = "medium";
			break;
		case 2:
			objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_small_3");
			bowlSize = "small";
			break;
		default:
			break;
		}
	}
}
