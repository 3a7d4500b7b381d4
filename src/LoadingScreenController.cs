/*
 * Shows one of twenty hints, "hint1" to "hint20", because the integer upper bound of Random.Range
 * is exclusive. It then loads "RCGame" asynchronously, and each physics step the bar's x scale is
 * set to the load progress.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenController : MonoBehaviour {
	public GameObject LoadingBar;
	public GameObject HintText;
	private float progress;
	private AsyncOperation async;

	IEnumerator Start() {
		int hintNumber = Random.Range(1,21);
		HintText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get("hint"+hintNumber).Replace("\\n", "\n");
		HintText.GetComponent<tk2dTextMesh>().Commit ();
		Application.backgroundLoadingPriority = ThreadPriority.High;
		async = Application.LoadLevelAsync("RCGame");
		yield return async;
	}

	void FixedUpdate() {
		progress = async.progress;
		LoadingBar.transform.localScale = new Vector3(progress, 1 ,1);
	}

}
