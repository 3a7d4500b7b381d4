/*
 * Closes the level dialog with the back sound and the close event, then destroys it.
 */
using UnityEngine;

public class LevelDialogController : MonoBehaviour {	
	public GameObject levelPanel;
	
	private void OnLevelDialogClose()
	{
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}	
}
