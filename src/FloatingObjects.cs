/*
 * Destroys this object duration seconds after Start; a duration of zero or less keeps it alive.
 */
using UnityEngine;

public class FloatingObjects : MonoBehaviour
{
	public float duration;
	
	void Start ()
	{
		if(duration>0f)
			Destroy(gameObject,duration);
	}
	
	void Update ()
	{
		
	}
}
