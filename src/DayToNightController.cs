/*
 * When the start-spawn event fires, fades this sprite from opaque to transparent white over 120
 * seconds; the handler is subscribed only while the component is enabled.
 */
using UnityEngine;

public class DayToNightController : MonoBehaviour
{
	void OnEnable()
	{
		EventsManager.onStartSpawnE+=OnStartGame;
	}
	
	void OnDisable()
	{
		EventsManager.onStartSpawnE-=OnStartGame;
	}
	
	void OnStartGame()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 120f, "onupdate", "Fading"));
	}
	
	void Fading (float newAlpha)
	{
		gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, Mathf.Clamp01(newAlpha));
	}
	
}
