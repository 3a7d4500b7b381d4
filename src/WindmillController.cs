/*
 * Spins the object about z with a speed that starts at 30 degrees per fixed step, drops by 1 and
 * then by 0.75 per step, then creeps down by 0.01 below 5 and is held near zero.
 */
using UnityEngine;

public class WindmillController : MonoBehaviour {
	public Vector3 rotateAmount;

	// Use this for initialization
	void Start () {
		rotateAmount = new Vector3(0.0F, 0.0F, 30);
	}

	void FixedUpdate () {
		if(rotateAmount.z < 0) {
			rotateAmount.z = 0;
		} else if(rotateAmount.z < 5) {
			rotateAmount.z -= 0.01f;
		} else if(rotateAmount.z < 30) {
			rotateAmount.z -= 0.75f;
		} else {
			rotateAmount.z--;
		}
		gameObject.transform.Rotate(rotateAmount);
	}
	
	void OnClick() {
	}
}
