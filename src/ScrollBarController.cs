/*
 * Keeps a scrollbar's y-position proportional to a camera's y-position by mapping
 * cameraMinY–cameraMaxY onto scrollbarMinY–scrollbarMaxY. The position is updated by a coroutine
 * every 0.01 seconds while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollBarController : MonoBehaviour
{
	public GameObject camera;
	public float cameraMinY;
	public float cameraMaxY;
	public float scrollbarMinY;
	public float scrollbarMaxY;
	
	float cameraHeight;
	float scrollbarHeight;
	bool scrollbarUpdateIsRunning;
	
	void Start ()
	{
		// The spans are computed once, so changes to the min and max fields after Start are not
		// used.
		cameraHeight = cameraMaxY - cameraMinY;
		scrollbarHeight = scrollbarMaxY - scrollbarMinY;
		CoroutineManager.StartCoroutine(ScrollbarUpdate());
	}
	
	void OnEnable()
	{
		// Start begins the update loop; after a disable ended it, enabling begins it again.
		if (cameraHeight != 0)
		{
			CoroutineManager.StartCoroutine(ScrollbarUpdate());
		}
	}
	
	void OnDisable()
	{
		scrollbarUpdateIsRunning=false;	
	}
	
	IEnumerator ScrollbarUpdate ()
	{
		scrollbarUpdateIsRunning=true;
		while(scrollbarUpdateIsRunning)
		{
			float cameraY = camera.transform.position.y - cameraMinY;
			// With a camera range of 0 to 100, a scrollbar range of 10 to 50 and a camera y of 25,
			// this gives 40*25/100 + 10 = 20; nothing clamps, so a camera outside its range puts
			// the bar outside its range.
			float scrollbarY = (scrollbarHeight*cameraY)/cameraHeight + scrollbarMinY;
			Vector3 scrollbarNewPos = new Vector3(gameObject.transform.position.x, scrollbarY, gameObject.transform.position.z);
			gameObject.transform.position = scrollbarNewPos;
			yield return new CoroutineManager.WaitForSeconds(0.01f);
		}
	}
}
