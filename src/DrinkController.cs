/*
 * Slides the drink tray open or closed in local space each time the close-drink-tray event fires,
 * and localizes its label in Start. It shares LevelController's trayIsOpened flag with the other
 * trays, so this tray will not open over another one, and it ignores the event while the game is
 * paused.
 */
using UnityEngine;

public class DrinkController : MonoBehaviour
{
	public GameObject trayText;

	public bool isShowing;
	
	void OnEnable()
	{
		EventsManager.onCloseDrinkTrayE+=OnDrinkButtonPress;
	}
	
	void OnDisable()
	{
		EventsManager.onCloseDrinkTrayE-=OnDrinkButtonPress;
	}
	
	void Start ()
	{
		trayText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("DrinkTray");
		trayText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnDrinkButtonPress()
	{
		// Opening requires that no tray is open; closing only requires that this tray is the one
		// showing.
		if(!isShowing && !LevelController.Instance.trayIsOpened && !LevelController.Instance.gameIsPaused)	
		{
			AudioController.Play("button_next");
			if(LevelData.Instance.levelIndex==0)
				TutorialController.Instance.trayHasOpened=true;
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
	
	void OnTestPressed()
	{
		gameObject.SetActiveRecursively(false);
	}
}
