/*
 * Backs the pause screen's buttons. Start picks the music and sound button sprites. The toggle
 * methods flip an AudioController category between 0 and 1 and save it through GameData.
 * OnReturnMenu reports the gameover count, resets it and loads a menu scene.
 */
using UnityEngine;

public class PauseScreenController : MonoBehaviour {
	
	public GameObject soundButton;
	public GameObject musicButton;
	
	// Use this for initialization
	void Start () {
		if( GameData.Instance.musicVolume == 0f ){
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		
		if( GameData.Instance.soundVolume == 0f ){
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		
		// The sprite left showing is decided here by the live category volume, because these
		// assignments run after the saved-volume checks above.
		if(AudioController.GetCategoryVolume("Music") > 0f){
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}else{
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		
		if(AudioController.GetCategoryVolume("Sound") > 0f){
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}else{
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
	}
	
	void OnReturnMenu(){
		AudioController.Play("button_next");
		EventsManager.OnAnalyticsCheckGameover(LevelData.Instance.chapter+1, LevelData.Instance.level, LevelData.Instance.numGameover);
		// Reset after the analytics call so the count it sends covers every gameover since the
		// last reset.
		LevelData.Instance.numGameover = 0;
		// Time.timeScale is global, so it is set back to normal speed before loading or the next
		// scene would keep the current scale.
		Time.timeScale = 1f;
		if(LevelData.Instance.isCompetition){
			Application.LoadLevel("RCMainMenu");
		}else{
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	void OnToggleMusic(){
		AudioController.Play("button_select");
		float musicVol;
		// Any positive volume counts as on, so a volume of 0.5 toggles to 0 and the next press
		// restores a full 1.
		if(AudioController.GetCategoryVolume("Music") > 0f){
			musicVol = 0f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}else{
			musicVol = 1f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}
		
		AudioController.SetCategoryVolume("Music", musicVol);
		GameData.Instance.musicVolume = musicVol;
		GameData.Instance.SaveVolume();
	}
	
	void OnToggleSound(){
		AudioController.Play("button_select");
		float soundVol;
		if(AudioController.GetCategoryVolume("Sound") > 0f){
			soundVol = 0f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}else{
			soundVol = 1f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}
		
		AudioController.SetCategoryVolume("Sound", soundVol);
		GameData.Instance.soundVolume = soundVol;
		GameData.Instance.SaveVolume();
	}
}
