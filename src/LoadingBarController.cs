/*
 * StartLoading grows the bar's x-scale to 1 linearly over loadTime seconds, then OnLoadComplete
 * destroys this object.
 */
using UnityEngine;

public class LoadingBarController : MonoBehaviour
{
	public GameObject loadingBar;
	
	public void StartLoading(int loadTime)
	{
		iTween.ScaleTo(loadingBar, iTween.Hash("x", 1f, "time", loadTime, "oncompletetarget", gameObject, "oncomplete", "OnLoadComplete", "easetype", "linear"));
	}
	
	void OnLoadComplete()
	{
		Destroy(gameObject);	
	}
}
