/*
 * Loops the steam sprite's alpha between 1 and 0.2: FadeOut and FadeIn each run a five-second
 * tween and name the other as their completion callback.
 */
using UnityEngine;

public class RamenSmokeController : MonoBehaviour
{
	void Start ()
	{
		FadeOut();
	}
	
	void FadeOut ()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.2f, "time", 5f, "onupdate", "Fading", "oncomplete", "FadeIn", "oncompletetarget", gameObject));
	}
	
	void FadeIn ()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.2f, "to", 1f, "time", 5f, "onupdate", "Fading", "oncomplete", "FadeOut", "oncompletetarget", gameObject));
	}
	
	void Fading (float newAlpha)
	{
		gameObject.GetComponent<tk2dAnimatedSprite>().color = new Color(1f, 1f, 1f, Mathf.Clamp01(newAlpha));
	}
}
