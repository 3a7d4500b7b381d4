/*
 * Carries an ingredient's name, the slot that spawned it and its price.
 */
using UnityEngine;

public class Ingredients : MonoBehaviour {

	public string ingredientName;
	public GameObject ingredientSlot;
	public float ingredientPrice;

}
