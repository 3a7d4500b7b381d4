/*
 * Tracks which customers a dragged drink overlaps and hands the drink to one of them when the drag
 * ends. Trigger callbacks keep the collidingCustomers list, and FixedUpdate picks and highlights a
 * target from it each physics step. The static drag-end event then decides whether the drink is
 * served and whether the source slot's stock falls. Subscriptions exist only between OnEnable and
 * OnDisable.
 */
using UnityEngine;
using System.Collections;

public class Drink : MonoBehaviour {

	public string drinkName;
	public int drinkCode;
	/// <summary>
	/// Holds customer GameObjects; entries can turn into destroyed objects, which the loops below
	/// test for and skip or remove.
	/// </summary>
	public ArrayList collidingCustomers;
	public GameObject drinkSlot;
	public GameObject selectedCustomer;

	void OnEnable() {
		EventsManager.onRemoveCustomerE += OnCustomerLeaving;
		EventsManager.onDrinkDragEndE += OnDrinkDragEnd;
	}
	
	void OnDisable() {
		EventsManager.onRemoveCustomerE -= OnCustomerLeaving;
		EventsManager.onDrinkDragEndE -= OnDrinkDragEnd;
	}

	// Use this for initialization
	void Start () {
		collidingCustomers = new ArrayList();
		// Position of drinkName in the recipe name list, or -1 if it is absent; a name third in
		// the list gives 2. This is copied to the chosen customer as drinkReceivedCode.
		drinkCode = System.Array.IndexOf(SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray, drinkName);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		UpdateSelectedCustomer ();
	}
	private void OnCustomerLeaving(int seatNumber){
		GameObject collidingCustomer = null;
		// Walks backwards so removals don't shift entries still to be visited; entries for the
		// leaving seat and destroyed customers are both dropped.
		for (int i = collidingCustomers.Count - 1 ; i >= 0 ; i--) {
			collidingCustomer = collidingCustomers[i] as GameObject;
			if(collidingCustomer){
				if (collidingCustomer.GetComponent<CustomerController>().seatNumber == seatNumber){
					collidingCustomers.Remove (collidingCustomer);
				}
			}
			else{
				collidingCustomers.Remove (collidingCustomer);
			}
		}
	}
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Customer") {
			collidingCustomers.Add (col.gameObject);
		}
	}
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Customer") {
			collidingCustomers.Remove(col.gameObject);
			col.GetComponent<tk2dSprite>().color = Color.white;
			col.GetComponent<CustomerController>().drinkHighlight = false;
			if (col.gameObject == selectedCustomer) {
				selectedCustomer = null;
			}
		}
	}

	private void UpdateSelectedCustomer(){
		// Sentinel larger than any expected distance, so the first live customer becomes the
		// closest.
		float shortestDist = 10000000000f;
		float dist ;
		GameObject closestCustomer = null;
		// With one overlap that customer is chosen directly; customers fading in or out are
		// neither selected nor highlighted.
		if (collidingCustomers.Count == 1){
			foreach (GameObject cust in collidingCustomers) {
				if (cust){
					if (!cust.GetComponent<CustomerController>().isFadingIn && !cust.GetComponent<CustomerController>().isFadingOut){
						Debug.Log ("masuk sini cuka");
						cust.GetComponent<tk2dSprite>().color = Color.yellow;
						selectedCustomer = cust;
						selectedCustomer.GetComponent<CustomerController>().drinkHighlight = true ;
						selectedCustomer.GetComponent<CustomerController>().drinkReceivedName = drinkName;
						selectedCustomer.GetComponent<CustomerController>().drinkReceivedCode = drinkCode;
					}
				}
			}
		}
		else if (collidingCustomers.Count > 1){
			// Every highlight is cleared before choosing, so only the nearest customer ends up
			// yellow.
			foreach (GameObject cust in collidingCustomers) {
				if (cust){
					cust.GetComponent<tk2dSprite>().color = Color.white;
					cust.GetComponent<CustomerController>().drinkHighlight = false;
					dist = Vector3.Distance (cust.transform.position,transform.position);
				
					if (dist < shortestDist) {
						shortestDist = dist;
						closestCustomer = cust;
					}
				}
			}
			if (closestCustomer){
				if (!closestCustomer.GetComponent<CustomerController>().isFadingIn && !closestCustomer.GetComponent<CustomerController>().isFadingOut){
					Debug.Log ("masuk sini cuki");
					closestCustomer.GetComponent<tk2dSprite>().color = Color.yellow;
					selectedCustomer = closestCustomer;
					selectedCustomer.GetComponent<CustomerController>().drinkHighlight = true ;
					selectedCustomer.GetComponent<CustomerController>().drinkReceivedName = drinkName;
					selectedCustomer.GetComponent<CustomerController>().drinkReceivedCode = drinkCode;
				}
			}
		}
	}

	private void OnDrinkDragEnd(){
		// Serving needs an overlap, a selected customer and a non-zero earningMultiplier;
		// otherwise the drink is simply destroyed.
		if (collidingCustomers.Count != 0 && selectedCustomer && selectedCustomer.GetComponent<CustomerController>().earningMultiplier != 0) {
			collidingCustomers.Clear ();
			selectedCustomer.GetComponent<tk2dSprite>().color = Color.white;
			// An ocha lowers its slot's Ocha stock whatever was ordered; any other drink lowers
			// DrinkSlots stock only when it matches the customer's order.
			if(drinkName == "ocha"){
				drinkSlot.GetComponent<Ocha>().ingredientQuantity--;
			}
			else if (selectedCustomer.GetComponent<CustomerController>().drinkOrderName == drinkName) {
				drinkSlot.GetComponent<DrinkSlots>().ingredientQuantity--;
			}
			Destroy (gameObject);
		}
		else {
			Destroy (gameObject);
		}
		// Raised on both paths so the slots can clear their drag state.
		EventsManager.OnDrinkFinishProcessing ();
	}
}
