/*
 * Moves the indicator up 100 units over one second, then iTween calls RemoveIndicator, which
 * destroys the object.
 */
using UnityEngine;

public class CoinIndicatorController : MonoBehaviour
{
	public GameObject coinAnim;
	public GameObject coinAmount;
	Color textColor;
	
	void Start ()
	{
		textColor = coinAmount.GetComponent<tk2dTextMesh>().color;
		iTween.MoveBy(gameObject, iTween.Hash("y", 100f, "time", 1.0f, "oncomplete", "RemoveIndicator", "oncompletetarget", gameObject));
	}
	
	void RemoveIndicator ()
	{
		Destroy(gameObject);
	}
}
