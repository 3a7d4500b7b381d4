/*
 * Holds one bowl's contents and handles its delivery. Ingredients dropped onto it are counted in a
 * digit string, and a drop with ingredient index above 11 ends the build, either as a matched
 * recipe or as a failed bowl. Unity trigger callbacks record the last ingredient touching the bowl
 * and the customers it overlaps. FixedUpdate highlights the nearest overlapping customer as
 * selectedCustomer, and the food-drag-end event checks that customer's order and bowl size before
 * giving the bowl to them. Once isFinished is true, clicking the bowl frees its seat or seats and
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class Bowl : MonoBehaviour
{
	public bool isUsed;
	public bool isFinished;
	public GameObject[] bowlIngredients;
	public GameObject ramenAnimation;
	public GameObject bowlOverlay;
	public GameObject ramenPoofAnimation;
	public GameObject ramenSmoke;
	public GameObject noodle;
	public int customerSeatNumber, customerSecondSeat;
	/// <summary>
	/// Each character counts one ingredient, at the same index as RecipeController's
	/// ingredientArray. Dropping the ingredient at index 3 twice turns the fourth '0' into '2'. The
	/// whole string is looked up in recipeArray and compared with a customer's order.
	/// </summary>
	public string ramenOrder = "000000000000000";
	public string size;
	public int ramenOwnerCode, recipeIndex;
	public string spriteName;
	public bool bowlOnTable;
	public bool bowlTrashed;
	public Vector3 bowlPositionOnTable;
	public bool isDraggingBowlCooked;
	public GameObject selectedCustomer;
	public System.Collections.ArrayList collidingCustomers;
	GameObject levelController;
	bool ramenIsMade;
	LevelController lvlController;
	string[] ingredientList;
	public bool bowlTriggerEntered;
	GameObject ingredientObj;
	public GameObject ramenOwner;
	/// <summary>
	/// Summed from ingredientPrice for each drop that changes ramenOrder.
	/// </summary>
	public float ingredientPriceInBowl;
	public bool isLastBowl;
	tk2dAnimatedSprite anim;
	
	/// <summary>
	/// Needs an object tagged GameController and a RecipeController instance already in the scene.
	/// </summary>
	void Awake()
	{
		levelController = GameObject.FindGameObjectWithTag("GameController");
		lvlController = levelController.GetComponent<LevelController>();
		ingredientList = RecipeController.Instance.ingredientArray;
	}
	
	/// <summary>
	/// Hides every decoration so a new bowl starts empty. In the tutorial, once soup has been
	/// dragged, the bowl shows the fail animation instead.
	/// </summary>
	void Start()
	{
		DisableBowlIngredient();
		ramenAnimation.active = false;
		noodle.active = false;
		ramenSmoke.active = false;
		ramenPoofAnimation.active = false;
		// OnIngredientDragEnd plays its animations through this cached reference, so that method
		// relies on Start having run first.
		anim = ramenAnimation.GetComponent<tk2dAnimatedSprite>();
		if(LevelController.Instance.isTutorial && TutorialController.Instance.soupHasDragged)
		{
			ramenAnimation.active = true;
			anim.Play("fail");
		}
	}
	
	void DisableBowlIngredient()
	{
		for(int i = 0; i < bowlIngredients.Length; i++)
		{
			bowlIngredients[i].active = false;
		}
	}
	
	void DisableRamenAnimation()
	{
		ramenAnimation.active = false;
		bowlOverlay.active = false;
		ramenSmoke.active = false;
		ramenPoofAnimation.active = false;
	}
	
	/// <summary>
	/// Picks the selected customer again on every physics step, so the highlight follows the bowl
	/// while it is dragged.
	/// </summary>
	void FixedUpdate()
	{
		UpdateSelectedCustomer();
	}
	
	void OnEnable()
	{
		EventsManager.onRemoveCustomerE += OnCustomerLeaving;
		EventsManager.onFoodDragEndE += OnFoodDragEnd;
		EventsManager.onIngredientDragEndE += OnIngredientDragEnd;
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		// The list is rebuilt on each enable. OnDisable first turns the listed customers back to
		// white.
		collidingCustomers = new System.Collections.ArrayList();
	}
	
	void OnDisable()
	{
		EventsManager.onRemoveCustomerE -= OnCustomerLeaving;
		EventsManager.onFoodDragEndE -= OnFoodDragEnd;
		EventsManager.onIngredientDragEndE -= OnIngredientDragEnd;
		// A bowl that was used but not finished reports its removal through this event.
		if(isUsed && !isFinished)
		{
			EventsManager.OnBowlDestroyed();
		}
		foreach (GameObject customer in collidingCustomers)
		{
			if(customer)
			{
				customer.GetComponent<tk2dSprite>().color = Color.white;
			}
		}
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
	}
	
	/// <summary>
	/// Any raycast hit is checked, but the method acts only when the bowl is finished and the hit
	/// collider is this bowl.
	/// </summary>
	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			if(isFinished)
			{
				if(hit.collider.gameObject == this.gameObject)
				{
					if(LevelData.Instance.levelIndex == 0)
					{
						TutorialController.Instance.tableHasCleaned = true;
					}
					
					bowlOnTable = false;
					// When ramenOwnerCode is 11, both recorded seats are freed. Every other code
					// frees only customerSeatNumber.
					if(ramenOwnerCode == 11)
					{
						EventsManager.RemoveBowlFromSeat(customerSeatNumber);
						EventsManager.RemoveBowlFromSeat(customerSecondSeat);
					}
					else if (ramenOwnerCode == 12)
					{
						EventsManager.RemoveBowlFromSeat(customerSeatNumber);
					}
					else
					{
						EventsManager.RemoveBowlFromSeat(customerSeatNumber);
					}
					Destroy(this.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the ingredient recorded by OnTriggerEnter. Once ramenIsMade is true, later drops are
	/// ignored.
	/// </summary>
	void OnIngredientDragEnd()
	{
		if(bowlTriggerEntered && ingredientObj && !ramenIsMade)
		{
			bowlTriggerEntered = false;
			int spriteId = ingredientObj.gameObject.GetComponent<tk2dSprite>().spriteId;
			string ingredientName = ingredientObj.gameObject.GetComponent<Ingredients>().ingredientName;
			int ingredientIndex = System.Array.IndexOf(ingredientList, ingredientName);
			// Indices 12 and above finish the bowl immediately. Lower indices are laid into the
			// bowl as toppings or the noodle.
			if(ingredientIndex > 11)
			{
				var sb = new System.Text.StringBuilder(ramenOrder);
				sb[ingredientIndex] = (char)(sb[ingredientIndex] + 1);
				ramenOrder = sb.ToString();
				Debug.Log(ramenOrder);
				
				if(LevelData.Instance.levelIndex == 0)
				{
					TutorialController.Instance.soupHasDragged = true;
				}
				
				// The complete count string must equal a recipe entry exactly. When nothing
				// matches, IndexOf gives -1 and the fail branch runs.
				recipeIndex = System.Array.IndexOf(RecipeController.Instance.recipeArray, this.ramenOrder);
				if(recipeIndex < 0)
				{
					DisableBowlIngredient();
					ramenAnimation.active = true;
					bowlOverlay.active = true;
					ramenPoofAnimation.active = true;
					ramenIsMade = true;
					anim.Play("fail");
					AudioController.Play("wrong_ramen");
				}
				else
				{
					// recipeNameArray is read at the same index as recipeArray, and that name is
					// the animation clip that gets played.
					string recipeSprite = RecipeController.Instance.recipeNameArray[recipeIndex];
					DisableBowlIngredient();
					ramenAnimation.active = true;
					bowlOverlay.active = true;
					ramenPoofAnimation.active = true;
					ramenSmoke.active = true;
					ramenIsMade = true;
					anim.Play(recipeSprite);
					AudioController.Play("ramen_complete");
				}
			}
			else
			{
				// Compared at the end of the method to tell whether this drop changed the bowl.
				string orderBeforeDrop = ramenOrder;
				if(ingredientObj.name == "Noodle(Clone)")
				{
					AudioController.Play("pop_subtle");
					if(LevelData.Instance.levelIndex == 0)
					{
						TutorialController.Instance.noodleHasDragged = true;
					}
					// Only the first noodle is counted and taken from its slot's stock. Later
					// noodles only play the sound.
					if(!noodle.active)
					{
						noodle.active = true;
						ingredientObj.GetComponent<Ingredients>().ingredientSlot.GetComponent<IngredientSlots>().ingredientQuantity--;
						var sb = new System.Text.StringBuilder(ramenOrder);
						sb[ingredientIndex] = (char)(sb[ingredientIndex] + 1);
						ramenOrder = sb.ToString();
						Debug.Log(ramenOrder);
					}
				}
				// Fills the first inactive slot and stops there. Noodles never take a slot. If
				// every slot is active, nothing is placed and the order stays as it was.
				for(int i = 0; i < bowlIngredients.Length; i++)
				{
					if(!(bowlIngredients[i].active) && ingredientObj.name != "Noodle(Clone)")
					{
						AudioController.Play("pop_subtle");
						bowlIngredients[i].active = true;
						bowlIngredients[i].GetComponent<tk2dSprite>().spriteId = spriteId;
						ingredientObj.GetComponent<Ingredients>().ingredientSlot.GetComponent<IngredientSlots>().ingredientQuantity--;
						var sb = new System.Text.StringBuilder(ramenOrder);
						sb[ingredientIndex] = (char)(sb[ingredientIndex] + 1);
						ramenOrder = sb.ToString();
						Debug.Log(ramenOrder);
						if(LevelData.Instance.levelIndex == 0)
						{
							// Sets the tutorial flag only when both of the first two slots show
							// the beef sprite.
							if(bowlIngredients[0].GetComponent<tk2dSprite>().spriteId == bowlIngredients[0].GetComponent<tk2dSprite>().GetSpriteIdByName("ingredients_beef")
								&& bowlIngredients[1].GetComponent<tk2dSprite>().spriteId == bowlIngredients[1].GetComponent<tk2dSprite>().GetSpriteIdByName("ingredients_beef"))
							{
								TutorialController.Instance.beefHasDragged = true;
							}
						}
						break;
					}
				}
				// Price is added only for a drop that was placed, not for an extra noodle or a drop
				// onto a full bowl.
				if(ramenOrder != orderBeforeDrop)
				{
					ingredientPriceInBowl += ingredientObj.GetComponent<Ingredients>().ingredientPrice;
				}
			}
		}
	}

	//remove unused collidingCustomers after customer moves out
	void OnCustomerLeaving(int seatNumber)
	{
		GameObject customer = null;
		// Indexing backward, so a removal shifts no item that is still to be checked.
		for(int i=collidingCustomers.Count-1; i>=0; i--)
		{
			// Unity's bool conversion treats destroyed objects as false, so stale entries are
			// removed here along with the leaving customer.
			customer = collidingCustomers[i] as GameObject;
			if(customer)
			{
				if(customer.GetComponent<CustomerController>().seatNumber == seatNumber)
				{
					collidingCustomers.Remove(customer);
				}
			}
			else
			{
				collidingCustomers.Remove(customer);
			}
		}
	}
	
	/// <summary>
	/// Delivery needs four things: a selected overlapping customer, a nonzero earningMultiplier, an
	/// order string and bowl size equal to this bowl's, and a customer that has not finished
	/// eating. On success, the bowl becomes the customer's ramen and stops being on the table.
	/// </summary>
	void OnFoodDragEnd()
	{
		if(collidingCustomers.Count != 0 && selectedCustomer)
		{
			if(selectedCustomer.GetComponent<CustomerController>().earningMultiplier != 0 &&
				selectedCustomer.GetComponent<CustomerController>().customerOrder == ramenOrder &&
				selectedCustomer.GetComponent<CustomerController>().orderBowlSize == size &&
				!selectedCustomer.GetComponent<CustomerController>().hasDoneEating
				)
			{
				selectedCustomer.GetComponent<CustomerController>().ramen = this.gameObject;
				collidingCustomers.Clear();
				LevelController.Instance.bowlIsReady = false;
				bowlOnTable = false;
				selectedCustomer.GetComponent<tk2dSprite>().color = Color.white;
			}
			else
			{
				// On a failed drop, a bowl that was on the table snaps back to its saved position
				// and normal scale. The shadow is shown again unless the bowl was trashed.
				if(bowlOnTable == true)
				{
					transform.position = bowlPositionOnTable;
					transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					if(!bowlTrashed)
					{
						EventsManager.ShowBowlShadow();
					}
				}
			}
		}
		else
		{
			if(bowlOnTable == true)
			{
				transform.position = bowlPositionOnTable;
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				if(!bowlTrashed)
				{
					EventsManager.ShowBowlShadow();
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Each ingredient that enters replaces the previous one, so the last ingredient to touch
		// the bowl is the one used on drag end.
		if(col.gameObject.tag == "Ingredient")
		{
			bowlTriggerEntered = true;
			ingredientObj = col.gameObject;
		}
		else if (col.gameObject.tag == "Customer")
		{
			// The customer also records this bowl as the last ramen it touched.
			collidingCustomers.Add(col.gameObject);
			col.gameObject.GetComponent<CustomerController>().lastCollidingRamen = gameObject;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Ingredient")
		{
			// ingredientObj is kept, but with the flag false a later drag end adds nothing.
			bowlTriggerEntered = false;
		}
		else if (col.gameObject.tag == "Customer")
		{
			collidingCustomers.Remove(col.gameObject);
			col.GetComponent<tk2dSprite>().color = Color.white;
			col.GetComponent<CustomerController>().highlighted = false;
			// Clearing selectedCustomer here keeps a delivery from reaching a customer the bowl no
			// longer touches.
			if(col.gameObject == selectedCustomer)
			{
				selectedCustomer = null;
			}
		}
	}
	
	/// <summary>
	/// With one overlapping customer, that customer is selected. With several, all are reset to
	/// white and the one closest to the bowl is chosen. For example, at distances 2.0 and 3.5 the
	/// 2.0 customer wins. The chosen customer is highlighted and sent the bowl's current order only
	/// if it is not fading.
	/// </summary>
	void UpdateSelectedCustomer()
	{// find nearest coll customer
		// Starting value for the nearest-distance search, set larger than any distance between
		// bowl and customer.
		float distanceFromBowl = 10000000000;
		float thisDist;
		GameObject nearestCust = null;
		
		if(collidingCustomers.Count == 1)
		{
			foreach (GameObject cust in collidingCustomers)
			{
				// Customers still fading in or out are never selected; selectedCustomer keeps its
				// previous value while that customer is still in contact.
				if(cust && !cust.GetComponent<CustomerController>().isFadingIn
				&& !cust.GetComponent<CustomerController>().isFadingOut)
				{
					cust.GetComponent<tk2dSprite>().color = Color.yellow;
					selectedCustomer = cust;
					selectedCustomer.GetComponent<CustomerController>().highlighted = true;
					selectedCustomer.GetComponent<CustomerController>().bowlOrder = ramenOrder;
				}
			}
		}
		else if(collidingCustomers.Count > 1)
		{
			foreach (GameObject cust in collidingCustomers)
			{
				if(cust)
				{
					cust.GetComponent<tk2dSprite>().color = Color.white;
					cust.GetComponent<CustomerController>().highlighted = false;
					thisDist = Vector3.Distance(cust.transform.position, transform.position);
					if(thisDist < distanceFromBowl)
					{
						distanceFromBowl = thisDist;
						nearestCust = cust;
					}
				}
			}	
			if(nearestCust && !nearestCust.GetComponent<CustomerController>().isFadingIn 
			&& !nearestCust.GetComponent<CustomerController>().isFadingOut)
			{
				nearestCust.GetComponent<tk2dSprite>().color = Color.yellow;
				selectedCustomer = nearestCust;
				selectedCustomer.GetComponent<CustomerController>().highlighted = true;
				selectedCustomer.GetComponent<CustomerController>().bowlOrder = ramenOrder;
			}
		}
	}
	
	/// <summary>
	/// BowlSlots sets spriteName to "bowl_" plus the size, so the dirty sprite is that name with
	/// "_dirty" added.
	/// </summary>
	public void MakeDirtyBowl()
	{
		ramenAnimation.active = false;
		bowlOverlay.active = false;
		noodle.active = false;
		ramenSmoke.active = false;
		ramenPoofAnimation.active = false;
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(spriteName + "_dirty");
	}
}
